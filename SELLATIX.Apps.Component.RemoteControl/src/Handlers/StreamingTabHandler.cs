/*
 * Chain step that selects the streaming tab when it is visible; the sound balance, tinnitus and
 * volume steps after it can still override.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class StreamingTabHandler : TabHandler
    {
        internal override Tab ExecuteRule(HomeModel homeModel)
        {
            if (homeModel.IsStreamingTabVisible)
            {
                ParentTab = Tab.Streaming;
            }

            return base.ExecuteRule(homeModel);
        }
    }
}
