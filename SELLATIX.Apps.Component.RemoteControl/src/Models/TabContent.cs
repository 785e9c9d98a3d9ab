/*
 * Holds the selected tab together with the view model currently shown for it; only the tab is set
 * on construction.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Helpers.Tab;

namespace SELLATIX.Apps.Component.RemoteControl.Models
{
    public class TabContent
    {
        public TabContent(Tab selectedTab)
        {
            SelectedTab = selectedTab;
        }

        internal TabViewModel CurrentViewModel { get; set; }

        internal Tab SelectedTab { get; set; }
    }
}
