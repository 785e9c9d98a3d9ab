/*
 * Chain step that selects the tinnitus tab when it is visible; only the volume handler after it
 * can override.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class TinnitusTabHandler : TabHandler
    {
        internal override Tab ExecuteRule(HomeModel homeModel)
        {
            if (homeModel.IsTinnitusTabVisible)
            {
                ParentTab = Tab.Tinnitus;
            }

            return base.ExecuteRule(homeModel);
        }
    }
}
