/*
 * A tab of three buttons, each starting one first-fit flow under its localized title and handing
 * its end back to the callback the App passes in.
 */
using System;
using Component.Contracts;
using SELLATIX.Apps.Component.PairingIdSync.Localization;
using SELLATIX.Apps.Component.PairingIdSync.Services;
using Xamarin.Forms;

namespace DRALADEX
{
    /// <summary>
    /// The home screen's hearing-aids tab: starts fine tuning, the loudness adjustment or a new
    /// fitting; each ends through <c>onSetupComplete</c> (true after a completed fitting).
    /// </summary>
    public class HearingSetupPage : ContentPage
    {
        public const string Path = "/hearing-setup";

        public HearingSetupPage(IFirstFitService firstFitService, ILocalizationService localizationService, Action<bool> onSetupComplete)
        {
            // Fine tuning and loudness adjustment drop their own result and always report false,
            // so in the App the prompt to restart the hearing aids follows only a redo fitting,
            // whose result passes straight through.
            Content = new StackLayout
            {
                Children =
                {
                    new Button { Text = localizationService.GetLocalizedString(LocalizationKeys.EFIntroFineTuningTitle), Command = new Command(() => firstFitService.StartFineTuning(_ => onSetupComplete(false))) },
                    new Button { Text = localizationService.GetLocalizedString(LocalizationKeys.EFIntroAdjustLoudnessTitle), Command = new Command(() => firstFitService.StartAdjustLoudness(_ => onSetupComplete(false))) },
                    new Button { Text = localizationService.GetLocalizedString(LocalizationKeys.EFIntroRedoFittingTitle), Command = new Command(() => firstFitService.StartRedoFitting(onSetupComplete)) },
                },
            };
        }
    }
}
