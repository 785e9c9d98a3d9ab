/*
 * Pairs whether a feature check completed with whether its condition held.
 */
namespace Component.Wellbeing.Forms.Models
{
    public class EvaluationStatus
    {
        public bool IsEvaluationSuccessful { get; set; }

        public bool EvaluationResult { get; set; }
    }
}
