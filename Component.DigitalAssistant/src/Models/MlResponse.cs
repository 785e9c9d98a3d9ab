/*
 * Response with two availability flags, a solution action and a solution payload.
 */
using Newtonsoft.Json.Linq;

namespace Component.DigitalAssistant.Models
{
    public class MlResponse
    {
        public bool IsOptimizable { get; set; }
        public bool IsOtherSolutionAvailable { get; set; }
        public SolutionAction SolutionAction { get; set; }
        public ResponsePayload Solution { get; set; }
    }
}
