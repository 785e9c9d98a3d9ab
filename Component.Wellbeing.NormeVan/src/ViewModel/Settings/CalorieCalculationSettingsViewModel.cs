/*
 * Combines the height and weight settings into one calorie calculation settings screen with a save
 * button and a reset button. It listens to each child's change event and recomputes whether saving
 * is possible. The reset state is recomputed only after Initialize, a reset or a save, because it
 * depends on what is stored and not on the typed values. The children must finish Initialize
 * before the button states are computed. The commands are created last and read those states as
 * their can-execute conditions.
 */
using System;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Contracts.Models;
using Component.Wellbeing.NormeVan.Models;
using Component.Wellbeing.NormeVan.ViewModel.Settings;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;
using Component.Wellbeing.Contracts.Services;
using Component.HearingAidConnection.Abstractions;
using Component.Command;
using Component.Wellbeing.NormeVan.Extensions;

namespace Component.Wellbeing.NormeVan.ViewModel.Settings
{
    public class CalorieCalculationSettingsViewModel : ViewModelBase
    {
        private bool _canResetUserValues;
        private bool _canStoreUserValues;
        private HeightSettingsViewModel _heightSettingsViewModel;
        private IAsyncCommand _resetUserValuesCommand;
        private bool _showResetToast;
        private bool _showSavedToast;
        private IAsyncCommand _storeUserValuesCommand;
        private WeightSettingsViewModel _weightSettingsViewModel;

        public double ToggleWidth => 90;

        public bool ShowSavedToast
        {
            get => _showSavedToast;
            set => SetValue(ref _showSavedToast, value);
        }

        public bool ShowResetToast
        {
            get => _showResetToast;
            set => SetValue(ref _showResetToast, value);
        }

        public bool CanResetUserValues
        {
            get => _canResetUserValues;
            set => SetValue(ref _canResetUserValues, value);
        }

        public bool CanStoreUserValues
        {
            get => _canStoreUserValues;
            set => SetValue(ref _canStoreUserValues, value);
        }

        public HeightSettingsViewModel HeightSettingsViewModel
        {
            get => _heightSettingsViewModel;
            set => SetValue(ref _heightSettingsViewModel, value);
        }

        public WeightSettingsViewModel WeightSettingsViewModel
        {
            get => _weightSettingsViewModel;
            set => SetValue(ref _weightSettingsViewModel, value);
        }

        public IAsyncCommand ResetUserValuesCommand
        {
            get => _resetUserValuesCommand;
            set => SetValue(ref _resetUserValuesCommand, value);
        }

        public IAsyncCommand StoreUserValuesCommand
        {
            get => _storeUserValuesCommand;
            set => SetValue(ref _storeUserValuesCommand, value);
        }

        public CalorieCalculationSettingsViewModel(
            IUiThreadService uiThreadService,
            HeightSettingsViewModel heightSettingsViewModel,
            WeightSettingsViewModel weightSettingsViewModel)
            : base(uiThreadService)
        {
            _heightSettingsViewModel = heightSettingsViewModel;
            // The handlers are attached here, but each child raises its change event only after
            // its own Initialize has finished, so loading stored values does not call back into
            // this class.
            _heightSettingsViewModel.HeightChangedEvent += OnHeightValueChanged;
            _weightSettingsViewModel = weightSettingsViewModel;
            _weightSettingsViewModel.WeightChangedEvent += OnWeightValueChanged;
        }


        public override async Task Initialize()
        {
            await HeightSettingsViewModel.Initialize();
            await WeightSettingsViewModel.Initialize();
            UpdateSaveButtonState();
            UpdateResetButtonState();
            InitializeCommands();
        }

        private void UpdateResetButtonState()
        {
            // Reset is offered only when both height and weight have a stored configuration. If
            // only one of them is stored, the button stays disabled.
            CanResetUserValues = _heightSettingsViewModel.CanReset() && _weightSettingsViewModel.CanReset();
        }

        private void OnHeightValueChanged(object sender, EventArgs e)
        {
            UpdateSaveButtonState();
        }

        private void OnWeightValueChanged(object sender, EventArgs e)
        {
            UpdateSaveButtonState();
        }

        private void InitializeCommands()
        {
            ResetUserValuesCommand = new AsyncCommand(_ => ResetHeightAndWeight(), _ => CanResetUserValues);
            StoreUserValuesCommand = new AsyncCommand(_ => SaveUserValues(), _ => CanStoreUserValues);
        }

        /// <summary>
        /// Each child Reset empties its fields, and each emptied field can raise a change event
        /// that recomputes the save state along the way. The explicit updates at the end also
        /// refresh the reset state, which becomes false because nothing is stored any more.
        /// </summary>
        private async Task ResetHeightAndWeight()
        {
            await _heightSettingsViewModel.Reset();
            await _weightSettingsViewModel.Reset();
            ShowResetToast = true;
            UpdateResetButtonState();
            UpdateSaveButtonState();
        }

        /// <summary>
        /// Height is stored before weight. After both, each child's CanStore compares against the
        /// values just stored, so the save button turns off until something is edited again.
        /// </summary>
        private async Task SaveUserValues()
        {
            await _heightSettingsViewModel.Store();
            await _weightSettingsViewModel.Store();
            ShowSavedToast = true;
            UpdateResetButtonState();
            UpdateSaveButtonState();
        }

        private void UpdateSaveButtonState()
        {
            // Saving needs every height and weight field to parse. With complete input, it is
            // enough that either height or weight differs from its stored value. For example, an
            // unchanged stored height and a weight edited from 70 to 72 enable saving.
            var enabled = _heightSettingsViewModel.HasValues() &&
                          _weightSettingsViewModel.HasValues();
            CanStoreUserValues = enabled &&
                                 (_heightSettingsViewModel.CanStore() ||
                                  _weightSettingsViewModel.CanStore());
        }
    }
}
