namespace Component.DigitalAssistant.Utils
{
    /// <summary>
    /// Field and event names used in tracking. Changing a value changes the name that is recorded.
    /// </summary>
    public static class DataTrackingFieldNames
    {
        public static readonly string DigitalAssistantConnectToTelecareOffered = "DigitalAssistantConnectToTelecareOffered";
        public static readonly string DigitalAssistantConnectToTelecareUsed = "DigitalAssistantConnectToTelecareUsed";
        /// <summary>
        /// Keeps track of whether a user has requested DigitalAssistant
        /// </summary>
        public static readonly string DigitalAssistantStarted = "DigitalAssistantStarted";

        /// <summary>
        /// Keeps track of the users selections
        /// </summary>
        public static readonly string DigitalAssistantUserSelection = "DigitalAssistantUserSelection";

        /// <summary>
        /// Associates the visit for a specific chatsessionId with other tracking information
        /// </summary>
        public static readonly string DigitalAssistantChatSessionId = "DigitalAssistantChatSessionId";

        /// <summary>
        /// Tracks whether the user encounters a problem making use of DigitalAssistant.
        /// </summary>
        public static readonly string DigitalAssistantError = "DigitalAssistantError";

        /// <summary>
        /// Tracks an undo back to the state before the user's last selection.
        /// </summary>
        public static readonly string DigitalAssistantUndoFromLastSelection = "DigitalAssistantUndoFromLastSelection";

        //Used to track application event for when reverting to HCP settings from DA
        public static readonly string RevertToHcpSettings = "RevertToHcpSettings";
    }
}
