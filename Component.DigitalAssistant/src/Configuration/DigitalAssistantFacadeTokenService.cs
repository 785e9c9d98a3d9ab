namespace Component.DigitalAssistant.Configuration
{
    /// <summary>
    /// The key the app sends as Authorization to the dialog graph and cloud persistency services.
    /// </summary>
    public static class DigitalAssistantFacadeTokenService
    {
        private const string ApiKey = "Key draladex-digital-assistant-app";

        public static string GetToken() => ApiKey;
    }
}
