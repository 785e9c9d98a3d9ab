/*
 * First rule in the tab chain. It selects the directional hearing tab when that tab is visible,
 * and any later handler can still override the choice.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class DirectionalHearingTabHandler : TabHandler
    {
        internal override Tab ExecuteRule(HomeModel homeModel)
        {
            if (homeModel.IsDirectionalHearingTabVisible)
            {
                ParentTab = Tab.DirectionalHearing;
            }

            return base.ExecuteRule(homeModel);
        }
    }
}
