/*
 * Last rule in the chain, so a visible volume tab always wins. The tab becomes CrosBiCros when
 * that tab is also visible.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class VolumeTabHandler : TabHandler
    {
        internal override Tab ExecuteRule(HomeModel homeModel)
        {
            if (homeModel.IsVolumeTabVisible)
            {
                ParentTab = homeModel.IsCrosBiCrosTabVisible ? Tab.CrosBiCros : Tab.Volume;
            }

            return base.ExecuteRule(homeModel);
        }
    }
}
