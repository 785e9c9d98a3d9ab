/*
 * Holds the texts NodeFactory puts on its standard nodes, and each text defaults to its own
 * property name, so an instance nobody fills in shows those names instead of wording. All texts
 * are settable, but NodeFactory reads them only while its constructor builds the nodes, so later
 * changes don't reach nodes already built. The HiNotConnected default equals
 * NodeFactory.NoBluetoothNodeName, yet the two are separate values.
 */
namespace Component.DigitalAssistant.Models
{
    public class StandardNodeTexts
    {
        public string NoInternet { get; set; } = "NoInternet";
        public string HiNotConnected { get; set; } = "HiNotConnected";
        public string InvalidFirmware { get; set; } = "InvalidFirmware";
        public string TryOtherSolution { get; set; } = "TryOtherSolution";
        public string ImproveFurther { get; set; } = "ImproveFurther";
        public string UndoSettings { get; set; } = "UndoSettings";
        public string UndoSettingsNoFurtherSolution { get; set; } = "UndoSettingsNoFurtherSolution";
        public string RevertedSettings { get; set; } = "RevertedSettings";
        public string BackendFailed { get; set; } = "BackendFailed";
        public string KeepSettings { get; set; } = "KeepSettings";
        public string EndConversation { get; set; } = "EndConversation";
        public string WhatElse { get; set; } = "WhatElse";
        public string Retry { get; set; } = "Retry";
        public string TryLater { get; set; } = "TryLater";
        public string SeeYou { get; set; } = "SeeYou";
        public string LeaveChat { get; set; } = "LeaveChat";
        public string RestartConversation { get; set; } = "RestartConversation";

        public string DecideOnExecutingNoSolutionAction { get; set; } = "DecideOnExecutingNoSolutionAction";

        public string No { get; set; } = "No";
        public string Yes { get; set; } = "Yes";

        public string StreamingTypeChange { get; set; } = "StreamingTypeChange";
        public string StreamingStopped { get; set; } = "StreamingStopped";
    }
}
