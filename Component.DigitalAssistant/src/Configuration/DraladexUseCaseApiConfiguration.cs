using Environment = Component.Contracts.Models.Environment;

namespace Component.DigitalAssistant.Configuration
{
    /// <summary>
    /// Addresses of the assistant's backend services in each environment.
    /// </summary>
    public static class DraladexUseCaseApiConfiguration
    {
        /// <summary>
        /// Base of the dialog graph service; the client appends the graph's path.
        /// </summary>
        public static string GetDialogGraphUrl(Environment environment) => $"{GetBaseUrl(environment)}/dialog-engine";

        public static string GetMlSolutionUrl(Environment environment) => $"{GetBaseUrl(environment)}/ml-solution";

        /// <summary>
        /// Base of the original fittings; the client appends the assistant id.
        /// </summary>
        public static string GetCloudPersistencyOriginalFittingUrl(Environment environment) => $"{GetBaseUrl(environment)}/cloud-persistency/original-fitting";

        /// <summary>
        /// Base of the chat backend states; the client appends the assistant id.
        /// </summary>
        public static string GetCloudPersistencyBackendStateUrl(Environment environment) => $"{GetBaseUrl(environment)}/cloud-persistency/backend-state";

        private static string GetBaseUrl(Environment environment)
        {
            switch (environment)
            {
                case Environment.Dev:
                    return "https://usecases-dev.draladex.example/digital-assistant";
                case Environment.Stage:
                    return "https://usecases-stage.draladex.example/digital-assistant";
                default:
                    return "https://usecases.draladex.example/digital-assistant";
            }
        }
    }
}
