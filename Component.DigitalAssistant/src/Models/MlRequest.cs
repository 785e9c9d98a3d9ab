/*
 * Request carrying context state, two untyped state objects and a data-sharing consent flag.
 */
using System.Collections.Generic;

namespace Component.DigitalAssistant.Models
{
    public class MlRequest
    {
        public Dictionary<string, string> ContextState { get; set; }
        public object BackendState { get; set; }
        public object HiContext { get; set; }
        public bool UserIsConsentingToShareData { get; set; }
    }
}
