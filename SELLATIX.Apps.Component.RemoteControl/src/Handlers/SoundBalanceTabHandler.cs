/*
 * Chain step that selects the sound balance tab when it is visible; the tinnitus and volume
 * handlers after it can still override.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class SoundBalanceTabHandler : TabHandler
    {
        internal override Tab ExecuteRule(HomeModel homeModel)
        {
            if (homeModel.IsSoundBalanceTabVisible)
            {
                ParentTab = Tab.SoundBalance;
            }

            return base.ExecuteRule(homeModel);
        }
    }
}
