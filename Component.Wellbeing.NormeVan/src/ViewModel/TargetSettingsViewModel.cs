/*
 * Base view model for a daily target screen whose target value has type T. Subclasses supply the
 * configuration keys, the target handling and the percentage. Initialize subscribes to
 * configuration changes, loads the colors, the enabled flag and the target, builds the edit
 * command, and then runs Update with empty data. Update stores the data, derives today's activity
 * for the current category and passes it to UpdateCurrentProgress. It then sets the motivational
 * message from CalculatePercentage and rebuilds the circular chart on the UI thread. A
 * configuration change to the target reruns UpdateTarget and Update with the last stored data; a
 * change to the enabled flag refreshes the flag and the edit label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Charts;
using Component.Wellbeing.NormeVan.Extensions;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.Services;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Microcharts;
using Activity = Component.Wellbeing.Contracts.Models.Activity;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public abstract class TargetSettingsViewModel<T> : ViewModelBase
    {
        private readonly IConfigurationService _configurationService;
        private readonly IGuestModeService _guestModeService;
        private readonly ILocalizationService _localizationService;
        private readonly IPopupNavigationService _popupNavigationService;
        /// <summary>
        /// A single popup view model reused for every open; the command re-initializes it with the
        /// current category before each show.
        /// </summary>
        private readonly TargetSettingsPopupViewModel<T> _targetSettingsPopupViewModel;

        private NormeVanCategory _normeVanCategory;
        /// <summary>
        /// Background color of the progress ring, loaded once in Initialize.
        /// </summary>
        private Color _controlBackgroundColor;
        private string _editTargetLabel;
        private IAsyncCommand _editTargetSettingsCommand;
        private bool _guestModeActive;
        private Chart _progressChart;
        private string _targetActivityLabel;
        private string _targetMotivationalMessage;
        private Color _targetSettingsColor;
        private bool _targetSettingsEnabled;
        /// <summary>
        /// The last data passed to Update, reused when the target setting changes.
        /// </summary>
        private WellbeingData _wellbeingData;

        /// <summary>
        /// Shared with subclasses; Initialize also reads the ring's background color from it.
        /// </summary>
        protected IColorRepository ColorRepository;

        /// <summary>
        /// This class never reads or writes CurrentProgress. Target is loaded and replaced here and
        /// is interpreted by the subclass through UpdateTarget.
        /// </summary>
        protected T CurrentProgress;
        protected T Target;
        /// <summary>
        /// A subclass must set both keys before Initialize, because Initialize reads them and
        /// OnConfigurationChanged looks them up in each change event.
        /// </summary>
        protected ConfigurationKey<T> TargetSettingsConfigurationKey;
        protected ConfigurationKey<bool> TargetSettingsEnabledConfigurationKey;

        public Color TargetSettingsColor
        {
            get => _targetSettingsColor;
            set => SetValue(ref _targetSettingsColor, value);
        }

        public bool TargetSettingsEnabled
        {
            get => _targetSettingsEnabled;
            set => SetValue(ref _targetSettingsEnabled, value);
        }

        public string TargetMotivationalMessage
        {
            get => _targetMotivationalMessage;
            set => SetValue(ref _targetMotivationalMessage, value);
        }

        public string TargetActivityLabel
        {
            get => _targetActivityLabel;
            set => SetValue(ref _targetActivityLabel, value);
        }

        public string EditTargetLabel
        {
            get => _editTargetLabel;
            set => SetValue(ref _editTargetLabel, value);
        }

        public NormeVanCategory NormeVanCategory
        {
            get => _normeVanCategory;
            set => SetValue(ref _normeVanCategory, value);
        }

        public IAsyncCommand EditTargetSettingsCommand
        {
            get => _editTargetSettingsCommand;
            set => SetValue(ref _editTargetSettingsCommand, value);
        }

        public Chart ProgressChart
        {
            get => _progressChart;
            set => SetValue(ref _progressChart, value);
        }

        public bool GuestModeActive
        {
            get => _guestModeActive;
            set => SetValue(ref _guestModeActive, value);
        }

        protected TargetSettingsViewModel(IUiThreadService uiThreadService,
                                          ILocalizationService localizationService,
                                          IConfigurationService configurationService,
                                          IColorRepository colorRepository,
                                          IPopupNavigationService popupNavigationService,
                                          IGuestModeService guestModeService,
                                          TargetSettingsPopupViewModel<T> targetSettingsPopupViewModel)
            : base(uiThreadService)
        {
            _localizationService = localizationService;
            _configurationService = configurationService;
            ColorRepository = colorRepository;
            _popupNavigationService = popupNavigationService;
            _guestModeService = guestModeService;
            _targetSettingsPopupViewModel = targetSettingsPopupViewModel;
        }

        /// <summary>
        /// Order matters here. The enabled flag and the target are read before UpdateTarget and the
        /// label, and the final Update comes last so that the message and chart reflect the loaded
        /// target.
        /// </summary>
        public virtual async Task Initialize(NormeVanCategory category)
        {
            NormeVanCategory = category;

            _configurationService.ConfigurationChanged += OnConfigurationChanged;

            _controlBackgroundColor = await ColorRepository.Retrieve(ColorKeys.DailyGoals_TargetSetting_ProgressBackgroundColor);

            TargetSettingsEnabled = await _configurationService.GetConfiguration(TargetSettingsEnabledConfigurationKey);
            Target = await _configurationService.GetConfiguration(TargetSettingsConfigurationKey);

            UpdateTarget();

            EditTargetLabel = TargetSettingsEnabled ? _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_EditTargetLabel") : _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_SetTargetLabel");
            // Guest mode is read only once, here; the command below uses this cached value.
            GuestModeActive = await _guestModeService.IsInGuestMode();

            // In guest mode the command only shows the guest mode popup. Otherwise it initializes
            // the target settings popup for this category and opens it.
            EditTargetSettingsCommand = new AsyncCommand(async _ =>
            {
                if (GuestModeActive)
                    await _guestModeService.ShowGuestModePopup();
                else
                {
                    await _targetSettingsPopupViewModel.Initialize(NormeVanCategory);
                    await _popupNavigationService.ShowPopupAsync(NavigationPaths.TargetSettingsPopup, _targetSettingsPopupViewModel);
                }
            });

            // Empty activity lists let the message and chart be built before real data arrives.
            // They also make _wellbeingData non-null for later target changes.
            Update(new WellbeingData(new List<ActualActivity>(), new List<HistoricActivity>()));
        }

        /// <summary>
        /// One event may carry either key or both; each is handled on its own.
        /// </summary>
        private void OnConfigurationChanged(object sender, ConfigurationChangedEventArgs e)
        {
            if (e.TryGetValue(TargetSettingsConfigurationKey, out T target))
            {
                Target = target;
                UpdateTarget();
                // Recomputes using the data from the most recent Update call.
                Update(_wellbeingData);
            }

            if (e.TryGetValue(TargetSettingsEnabledConfigurationKey, out bool targetSettingsEnabled))
            {
                // The flag and label are set on the UI thread. The target branch above goes
                // through Update, which moves only the chart rebuild onto the UI thread.
                UiThreadService.ExecuteOnUiThread(() =>
                {
                    TargetSettingsEnabled = targetSettingsEnabled;
                    EditTargetLabel = targetSettingsEnabled ? _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_EditTargetLabel") : _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_SetTargetLabel");
                });
            }
        }

        /// <summary>
        /// Progress is updated first, so both the message and the chart are computed after
        /// UpdateCurrentProgress has seen the new data.
        /// </summary>
        public void Update(WellbeingData wellbeingData)
        {
            _wellbeingData = wellbeingData;

            CalculateCurrentProgress();

            TargetMotivationalMessage = CalculateMotivationalMessage();

            UiThreadService.ExecuteOnUiThread(UpdateProgressBar);
        }

        /// <summary>
        /// Called after Target has been set, both in Initialize and in OnConfigurationChanged.
        /// </summary>
        protected abstract void UpdateTarget();

        /// <summary>
        /// Receives milliseconds for the two duration categories and a step count for StepCounter,
        /// as produced by CalculateCurrentProgress.
        /// </summary>
        protected abstract void UpdateCurrentProgress(double overallActivity);

        private string CalculateMotivationalMessage()
        {
            var percentage = CalculatePercentage();

            // Below 50 the text depends on the category, e.g. 49.9 gives the category message.
            // From 50 up to just below 99 a shared message is used, and 99 or more, including
            // values above 100, gives the final message. A category outside the three handled
            // throws.
            if (percentage < 50)
            {
                return NormeVanCategory switch
                {
                    NormeVanCategory.HearingActivity => _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_Hearing_MotivationalMessage1"),
                    NormeVanCategory.PhysicalActivity => _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_Movement_MotivationalMessage1"),
                    NormeVanCategory.StepCounter => _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_Steps_MotivationalMessage1"),
                    _ => throw new ArgumentOutOfRangeException()
                };
            }
            if (percentage < 99)
                return _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_MotivationalMessage2");
            return _localizationService.GetLocalizedString("WellbeingNormeVan_TargetSettings_MotivationalMessage3");
        }

        protected abstract double CalculatePercentage();

        /// <summary>
        /// Only today's period counts. Physical activity adds moderate and fast movement, e.g. 20
        /// min + 10 min gives 1,800,000 ms. Hearing uses wearing time, steps use the step count,
        /// and any other category throws ArgumentOutOfRangeException.
        /// </summary>
        private void CalculateCurrentProgress()
        {
            double overallActivity;

            if (_normeVanCategory == NormeVanCategory.PhysicalActivity)
            {
                var inPhysicalActivity = _wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.ModerateMovement);
                var inWalking = _wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.FastMovement);

                overallActivity = inPhysicalActivity.Duration.TotalMilliseconds + inWalking.Duration.TotalMilliseconds;
            }
            else if (_normeVanCategory == NormeVanCategory.HearingActivity)
            {
                var hearingTime = _wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Wearing);

                overallActivity = hearingTime.Duration.TotalMilliseconds;
            }
            else if (_normeVanCategory == NormeVanCategory.StepCounter)
            {
                var inSteps = _wellbeingData.ForActualPeriod(ActualPeriod.Today, Activity.Steps);

                overallActivity = inSteps.StepCount;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            UpdateCurrentProgress(overallActivity);
        }

        /// <summary>
        /// Runs on the UI thread, scheduled from Update.
        /// </summary>
        private void UpdateProgressBar()
        {
            var percentage = CalculatePercentage();

            // Capped at 100, e.g. 130 becomes 100, so the ring never draws past full. The
            // motivational message still uses the uncapped value.
            percentage = percentage <= 100 ? percentage : 100;

            var progressEntries = new List<Entry>
            {
                new((float) percentage)
                {
                    ValueLabel = "value",
                    Color = TargetSettingsColor.ToSKColor()
                }
            };

            // A new chart is built on every update from the single entry, with the stored
            // background color drawn behind the ring.
            ProgressChart = new CircularProgressBar
            {
                Entries = progressEntries,
                StartAngle = 90,
                IsAnimated = true,
                LineSize = 15,
                BackgroundColor = _controlBackgroundColor.ToSKColor()
            };
        }

    }
}
