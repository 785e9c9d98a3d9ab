/*
 * Configuration keys used only inside the component. All are created through
 * RcConfigurationKeys.CreateConfigurationKey, so they share the "RemoteControl" service name with
 * the public keys. The bool keys default to false and CurrentProgramId to its type's default,
 * because no default is passed. FavouriteMode instead defaults to the default personalization
 * setting.
 */
using Component.Contracts.Models;
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Constants
{
    internal static class InternalConfigurationKeys
    {
        internal static readonly ConfigurationKey<bool> IsMaskModeDialogShown = RcConfigurationKeys.CreateConfigurationKey<bool>(nameof(IsMaskModeDialogShown));
        internal static readonly ConfigurationKey<ProgramId> CurrentProgramId = RcConfigurationKeys.CreateConfigurationKey<ProgramId>(nameof(CurrentProgramId));
        internal static readonly ConfigurationKey<bool> IsStreamingDeviceBonded = RcConfigurationKeys.CreateConfigurationKey<bool>(nameof(IsStreamingDeviceBonded));

        internal static readonly ConfigurationKey<bool> IsMyModeSupportedForUniversal = RcConfigurationKeys.CreateConfigurationKey<bool>(nameof(IsMyModeSupportedForUniversal));

        internal static readonly ConfigurationKey<TemporaryHearingInstrumentSetting> FavouriteMode = RcConfigurationKeys.CreateConfigurationKey(nameof(FavouriteMode), TemporaryHearingInstrumentSetting.DefaultPersonalization);
    }
}
