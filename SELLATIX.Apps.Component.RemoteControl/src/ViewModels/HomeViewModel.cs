/*
 * Drives a tabbed remote-control home screen: it tracks the hearing system's current program,
 * decides which feature tabs are shown and highlights the selected tab in brand colors. The
 * constructor subscribes to events from the hearing system provider, the program service and the
 * client helper. Most of those handlers end in Init, which in order refreshes tab icons, program
 * details, program bar visibility and tab visibility. RefreshUi runs one refresh at a time through
 * a single-slot semaphore and can first reset the tab content. Bluetooth handlers move from the
 * old to the new hearing system when it changes, and Dispose detaches every subscription.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using Component.Branding.Enums;
using Microsoft.Extensions.Logging;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Exceptions;
using SELLATIX.Apps.Component.RemoteControl.Handlers;
using SELLATIX.Apps.Component.RemoteControl.Models;
using Xamarin.Forms;
using Branding = Component.Branding.Services;
using HAAS = Component.HearingAidConnection.Abstractions;
using CommonModels = Component.Contracts.Models;
using Color = Xamarin.Forms.Color;
using Tab = SELLATIX.Apps.Component.RemoteControl.Enums.Tab;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    internal sealed class HomeViewModel : BaseViewModel, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Keyed by ProgramId and rebuilt from scratch on each UpdateProgramDetails call; its count
        /// decides whether program switching is offered.
        /// </summary>
        private readonly IDictionary<int, ProgramListModel> _programDictionary;
        private readonly Branding.IBrandingService _brandService;
        private readonly global::Component.Contracts.INavigationService _navigationService;
        private readonly IRemoteControlClientHelper _remoteControlClientHelper;
        private readonly IHomeViewModelHelper _homeViewModelHelper;
        /// <summary>
        /// Fallback tab computed by TabHandlerClient in SetSelectedTab. The Update*Tab methods read
        /// it before SetSelectedTab runs in the same pass, so they use the previous pass's value,
        /// or the enum default on the first pass.
        /// </summary>
        private Tab _selectedTab;
        /// <summary>
        /// Written only by SelectTabContent and read by UpdateVolumeTab, so it holds the value from
        /// the last tab reset.
        /// </summary>
        private bool _isCrosBiCrosSupported;
        /// <summary>
        /// Initial count 1, so only one RefreshUi body runs at a time. Init calls fired from the
        /// program-change handlers do not take it.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim;
        #endregion

        #region Constructor

        public HomeViewModel(IProgramService programService,
                             global::Component.Contracts.INavigationService navigationService,
                             IHearingSystemProvider hearingSystemProvider,
                             ILogger<HomeViewModel> logger,
                             IRemoteControlClientHelper remoteControlClientHelper,
                             IHomeViewModelHelper homeViewModelHelper,
                             Branding.IBrandingService brandService)
                             : base(hearingSystemProvider, programService, logger)
        {
            _navigationService = navigationService;
            _remoteControlClientHelper = remoteControlClientHelper;
            _homeViewModelHelper = homeViewModelHelper;
            _brandService = brandService;
            _semaphoreSlim = new SemaphoreSlim(1);

            // Assigned to the backing field rather than the property, so no change notification is
            // raised during construction.
            _homeModel = new HomeModel();
            _programDictionary = new Dictionary<int, ProgramListModel>();

            ClickedCommand = new AsyncCommand<object>(OnTabBarItemPressed);
            ProgramBarTapped = new AsyncCommand(OnProgramBarItemPressed);
            _homeModel.SetDefaultTabSize();
            // Runs last, after the model and commands exist, because handlers may fire as soon as
            // they are attached.
            RegisterToEvents();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Don't remove this property. It is bind with the PCL
        /// </summary>
        public IAsyncCommand<object> ClickedCommand { get; }

        /// <summary>
        /// Don't remove this property. It is bind with the PCL
        /// </summary>
        public IAsyncCommand ProgramBarTapped { get; }

        private HomeModel _homeModel;
        public HomeModel HomeModel
        {
            get => _homeModel;
            set => Set(ref _homeModel, value);
        }

        private bool _isProgramBarVisible;
        public bool IsProgramBarVisible
        {
            get => _isProgramBarVisible;
            set => Set(ref _isProgramBarVisible, value);
        }

        private Tab _controlView;
        public Tab ControlView
        {
            get => _controlView;
            set => Set(ref _controlView, value);
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Icons come first so they match the current TabContent. Tab visibility comes last because
        /// it may switch tabs, which repaints the icons again. Exceptions from the first three
        /// steps reach the caller; UpdateTabVisibility logs and swallows its own.
        /// </summary>
        private async Task Init()
        {
            await ActivateSourceImageAsync();
            await UpdateProgramDetails();
            await UpdateProgramBarVisibility();
            await UpdateTabVisibility();
        }


        #endregion

        #region Private Methods

        #region Init Methods

        /// <summary>
        /// Resets the tab: CrosBiCros when the helper reports support, otherwise Volume. The result
        /// is wrapped in a new TabContent, which replaces the current one.
        /// </summary>
        private async Task SelectTabContent()
        {
            _isCrosBiCrosSupported = await _homeViewModelHelper.IsCrosBiCrosSupported();
            ControlView = _isCrosBiCrosSupported ? Tab.CrosBiCros : Tab.Volume;
            _homeModel.TabContent = new TabContent(ControlView);
        }

        /// <summary>
        /// Clearing first drops programs that no longer exist. CurrentProgramListModel is only
        /// overwritten on a match, so if the current program is null or not in the list, the
        /// previous value stays.
        /// </summary>
        private async Task UpdateProgramDetails()
        {
            _programDictionary.Clear();
            var program = await ProgramService.GetCurrentProgram();

            foreach (var programListModel in ProgramService.Programs)
            {
                // A duplicate ProgramId keeps the first entry, and only that entry can become the
                // current program.
                if (!_programDictionary.ContainsKey(programListModel.ProgramId))
                {
                    _programDictionary.Add(programListModel.ProgramId, programListModel);
                    if (program != null && program.ProgramID == programListModel.Program.ProgramID)
                    {
                        _homeModel.CurrentProgramListModel = programListModel;
                    }
                }
            }

            Logger.LogInformation(
                $": UpdateProgramDetails(), Current Program : {program}" +
                $" with Total Programs : {_programDictionary.Count}");

            // For example, three distinct programs give true and one program gives false. An empty
            // list also gives false.
            _homeModel.ProgramSwitchAvailable = _programDictionary.Count > 1;
        }

        #endregion

        #region Button Pressed Methods

        /// <summary>
        /// Does nothing when only one program (or none) exists, so the listing page never opens
        /// without a choice to make.
        /// </summary>
        private async Task OnProgramBarItemPressed()
        {
            if (_homeModel.ProgramSwitchAvailable)
            {
                await _navigationService.NavigateAsync("SELLATIX.Apps.Component.RemoteControl/view/programlistingview");
            }
        }

        /// <summary>
        /// Non-Tab parameters are ignored, and pressing the already selected tab does nothing.
        /// Otherwise the outgoing tab's view model gets OnNavigatedFrom before its TabContent is
        /// replaced, and then the icons are repainted for the new selection.
        /// </summary>
        private async Task OnTabBarItemPressed(object obj)
        {
            if (!(obj is Tab tab))
            {
                return;
            }

            if(_homeModel.TabContent.SelectedTab != tab)
            {
                if (_homeModel.TabContent.CurrentViewModel != null)
                {
                    await _homeModel.TabContent.CurrentViewModel.OnNavigatedFrom();
                }
                _homeModel.TabContent = new TabContent(tab);
                await ActivateSourceImageAsync();
            }
        }

        /// <summary>
        /// Puts all five tabs into the unselected look: default image names, label flags false and
        /// the MetaGray brand tint. ActivateSourceImageAsync then overrides just one tab.
        /// </summary>
        private async Task SetDefaultTabStateAsync()
        {
            _homeModel.ControlTabSourceImage = "Volume_grey";
            _homeModel.TinnitusTabSourceImage = "Tinnitus_grey";
            _homeModel.SoundBalanceTabSourceImage = "SoundBalance_normal";
            _homeModel.StreamingTabSourceImage = "Stream_grey";
            _homeModel.DirectionalHearingTabSourceImage = "DH_auto_icon_passive";

            _homeModel.ControlTabLabelTextColor = false;
            _homeModel.TinnitusTabLabelTextColor = false;
            _homeModel.SoundBalanceTabLabelTextColor = false;
            _homeModel.StreamingTabLabelTextColor = false;
            _homeModel.DirectionalHearingTabLabelTextColor = false;

            var unselectedTabColor = await _brandService.GetColor(ColorName.MetaGray.ToString());
            _homeModel.ControlTabImageTintColor = unselectedTabColor;
            _homeModel.TinnitusTabImageTintColor = unselectedTabColor;
            _homeModel.SoundBalanceTabImageTintColor = unselectedTabColor;
            _homeModel.StreamingTabImageTintColor = unselectedTabColor;
            _homeModel.DirectionalHearingTabImageTintColor = unselectedTabColor;
        }

        /// <summary>
        /// Volume and CrosBiCros both light up the single control tab. Each case reassigns the same
        /// image name as the default, so only the label flag and the MetaBlue tint mark the active
        /// tab. A selected tab outside these cases leaves every tab in the unselected look.
        /// </summary>
        private async Task ActivateSourceImageAsync()
        {
            await SetDefaultTabStateAsync();
            var activeTabColor = await _brandService.GetColor(ColorName.MetaBlue.ToString());
            switch (_homeModel.TabContent.SelectedTab)
            {
                case Tab.Volume:
                case Tab.CrosBiCros:
                    _homeModel.ControlTabSourceImage = "Volume_grey";
                    _homeModel.ControlTabLabelTextColor = true;
                    _homeModel.ControlTabImageTintColor = activeTabColor;
                    break;

                case Tab.Tinnitus:
                    _homeModel.TinnitusTabSourceImage = "Tinnitus_grey";
                    _homeModel.TinnitusTabLabelTextColor = true;
                    _homeModel.TinnitusTabImageTintColor = activeTabColor;
                    break;

                case Tab.SoundBalance:
                    _homeModel.SoundBalanceTabSourceImage = "SoundBalance_normal";
                    _homeModel.SoundBalanceTabLabelTextColor = true;
                    _homeModel.SoundBalanceTabImageTintColor = activeTabColor;
                    break;
                case Tab.Streaming:
                    _homeModel.StreamingTabSourceImage = "Stream_grey";
                    _homeModel.StreamingTabLabelTextColor = true;
                    _homeModel.StreamingTabImageTintColor = activeTabColor;
                    break;
                case Tab.DirectionalHearing:
                    _homeModel.DirectionalHearingTabSourceImage = "DH_auto_icon_passive";
                    _homeModel.DirectionalHearingTabLabelTextColor = true;
                    _homeModel.DirectionalHearingTabImageTintColor = activeTabColor;
                    break;
            }
        }

        #endregion

        #region Bluetooth Event Handler

        /// <summary>
        /// Runs as an async void event handler, so only HearingSystemNotAvailableException is
        /// caught here; any other exception from Init escapes the handler. A null new system means
        /// disconnection: the old system's handlers are detached and nothing is refreshed.
        /// </summary>
        private async void OnBleHearingSystemChanged(object sender, HAAS.BleHearingSystemChangedEventArgs args)
        {
            Logger.LogInformation($"OnBleHearingSystemChanged() : " +
                $"Hearing system changed to {args.NewHearingSystem?.ToString()}");

            if (args.NewHearingSystem == null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
                return;
            }
            if (args.OldHearingSystem != null)
            {
                UnRegisterBluetoothEvents(args.OldHearingSystem);
            }

            // Subscribes through the base BleHearingSystem property and then runs a full Init for
            // the new system.
            try
            {
                RegisterBluetoothEvents();
                await Init();
            }
            catch (HearingSystemNotAvailableException ex)
            {
                Logger.LogError(ex, "HearingSystemNotAvailableException at OnBleHearingSystemChanged() ");
            }
        }

        /// <summary>
        /// Uses the base BleHearingSystem property. Pairs with UnRegisterBluetoothEvents, which
        /// must receive the same instance for the -= to match.
        /// </summary>
        private void RegisterBluetoothEvents()
        {
            BleHearingSystem.DeviceState().ConnectionStatusChanged += OnConnectionStateChanged;
            BleHearingSystem.Program().Changed += OnProgramChanged;
        }

        /// <summary>
        /// Takes the instance explicitly so that the old system can be detached after the provider
        /// has already moved to a new one.
        /// </summary>
        private void UnRegisterBluetoothEvents(RENBEVIA.Foundation.Bluetooth.Abstractions.IHearingSystem bleHearingSystem)
        {
            bleHearingSystem.DeviceState().ConnectionStatusChanged -= OnConnectionStateChanged;
            bleHearingSystem.Program().Changed -= OnProgramChanged;
        }

        /// <summary>
        /// Only a transition to Connected matters. It re-checks streaming support, because that
        /// tab's visibility depends on the device being reachable.
        /// </summary>
        private async void OnConnectionStateChanged(object sender, RENBEVIA.Foundation.Bluetooth.Abstractions.Models.ConnectionStatusChangedArgs e)
        {
            Logger.LogInformation($"OnConnectionStateChanged(), " +
                $"with ConnectionStatus : {e.ConnectionStatus}, side {e.Side}");

            // Ignores events while Bluetooth is unavailable, so the helper is not queried then.
            if (!HearingSystemProvider.BluetoothAvailable)
            {
                return;
            }

            if (e.ConnectionStatus == RENBEVIA.Foundation.Bluetooth.Abstractions.Models.ConnectionStatus.Connected)
            {
                await UpdateStreamingTab();
            }
        }

        #endregion

        private async Task UpdateProgramBarVisibility() => IsProgramBarVisible = await _remoteControlClientHelper.IsProgramBarVisible();

        #region Method For Ui Refresh

        /// <summary>
        /// Bluetooth handlers are attached here only if Bluetooth is available at construction.
        /// Otherwise they are attached later by OnBleHearingSystemChanged.
        /// </summary>
        private void RegisterToEvents()
        {
            if (HearingSystemProvider.BluetoothAvailable)
            {
                RegisterBluetoothEvents();
            }

            HearingSystemProvider.BleHearingSystemChanged += OnBleHearingSystemChanged;
            ProgramService.ProgramChangedByUser += OnProgramChangedByUser;
            _remoteControlClientHelper.Refresh += RefreshUi;
        }

        /// <summary>
        /// The wait sits before the try so that Release in finally only runs after a successful
        /// acquire. With a reset, SelectTabContent runs before Init so that Init highlights and
        /// validates the new tab. After that, the active tab's own view model refreshes itself.
        /// </summary>
        private async void RefreshUi(object sender, bool shouldResetToDefaultTab)
        {
            await _semaphoreSlim.WaitAsync();
            Logger.LogInformation($"RefreshUi(), Should reset default tab : {shouldResetToDefaultTab}");
            try
            {
                if (shouldResetToDefaultTab)
                {
                    await SelectTabContent();
                }

                await Init();

                if (_homeModel.TabContent.CurrentViewModel != null)
                {
                    Logger.LogInformation($"RefreshUi() -> " +
                        $"Refresh {_homeModel.TabContent.CurrentViewModel.GetType()} ");

                    await _homeModel.TabContent.CurrentViewModel.Refresh();
                }
            }
            catch (HearingSystemNotAvailableException ex)
            {
                Logger.LogError(ex, "HearingSystemNotAvailableException at RefershUI() ");
            }
            finally
            {
                _semaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Returns early while the master side is connected over Bluetooth; device-reported changes
        /// for that side go through OnProgramChanged. Init is fire-and-forget and does not take the
        /// semaphore, so it can overlap with RefreshUi.
        /// </summary>
        private void OnProgramChangedByUser(object sender, RENBEVIA.Foundation.Bluetooth.Abstractions.Models.ProgramInfoChangedArgs e)
        {
            if (HearingSystemProvider.BluetoothConnected(HearingSystemProvider.MasterSide))
            {
                return;
            }

            Logger.LogInformation($"Program changed by user to Program Id: {e.ProgramId}");
            Init().SafeFireAndForget();
        }

        private void OnProgramChanged(object sender, RENBEVIA.Foundation.Bluetooth.Abstractions.Models.ProgramInfoChangedArgs programInfoChangedArgs)
        {
            Logger.LogInformation($"Program changed to Program Id: {programInfoChangedArgs.ProgramId} " +
                $"for side {programInfoChangedArgs.Side}");

            // Only the master side's report is acted on, so a change reported by both sides
            // triggers a single Init.
            if (programInfoChangedArgs.Side != HearingSystemProvider.MasterSide)
            {
                return;
            }

            Init().SafeFireAndForget();
        }

        #endregion

        #region Method For setting visibliity

        /// <summary>
        /// The volume tab first, then each feature tab, and SetSelectedTab last. Any exception is
        /// logged and swallowed, and the remaining updates in the sequence are skipped.
        /// </summary>
        private async Task UpdateTabVisibility()
        {
            try
            {
                UpdateVolumeTab();

                await UpdateTinnitusTab();
                await UpdateSoundBalanceTab();
                await UpdateStreamingTab();
                await UpdateDirectionalHearingTab();

                await SetSelectedTab();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, ": Exception at UpdateTabVisibility");
            }
        }

        /// <summary>
        /// The volume column is always shown at full width. CrosBiCros visibility follows the flag
        /// cached at the last tab reset.
        /// </summary>
        private void UpdateVolumeTab()
        {
            _homeModel.IsCrosBiCrosTabVisible = _isCrosBiCrosSupported;
            _homeModel.IsVolumeTabVisible = true;
            _homeModel.VolumeGridWidth = "*";
        }

        private async Task UpdateTinnitusTab()
        {
            _homeModel.IsTinnitusTabVisible = await _homeViewModelHelper.IsTinnitusSupported();
            // A width of "*" lets the column share the space and "0" collapses it, so the tab bar
            // reflows without that tab.
            _homeModel.TinnitusGridWidth = _homeModel.IsTinnitusTabVisible ? "*" : "0";
            // If the tinnitus tab disappears while its view model is active, the view moves to the
            // fallback tab. The pattern is the same for sound balance, streaming and directional
            // hearing.
            if (_homeModel.IsTinnitusTabVisible == false && _homeModel.TabContent.CurrentViewModel is TinnitusVolumeViewModel)
            {
                await OnTabBarItemPressed(_selectedTab);
            }
        }

        private async Task UpdateSoundBalanceTab()
        {
            _homeModel.IsSoundBalanceTabVisible = await IsSoundBalanceSupported();
            _homeModel.SoundBalanceGridWidth = _homeModel.IsSoundBalanceTabVisible ? "*" : "0";
            if (_homeModel.IsSoundBalanceTabVisible == false && _homeModel.TabContent.CurrentViewModel is SoundBalanceViewModel)
            {
                await OnTabBarItemPressed(_selectedTab);
            }
        }

        /// <summary>
        /// An undefined configuration falls back to a device check: false on a run device,
        /// otherwise the helper decides. Any defined status is true only for
        /// ApplicationSupportsFunctionality.
        /// </summary>
        private async Task<bool> IsSoundBalanceSupported()
        {
            var soundBalanceFeatureStatus = await _homeViewModelHelper.GetSoundBalanceFeatureStatus();

            if (soundBalanceFeatureStatus == CommonModels.FeatureStatus.ApplicationSupportsFunctionalityConfigurationUndefined)
            {
                var isRunDevice = _remoteControlClientHelper.IsRunDevice;
                Logger.LogInformation($"IsSoundBalanceSupported() :" +
                    $"IsRunDevice: {isRunDevice}");
                if (isRunDevice) return false;
                return await _homeViewModelHelper.IsSoundBalanceSupported();
            }
            else
            {
                return soundBalanceFeatureStatus == CommonModels.FeatureStatus.ApplicationSupportsFunctionality;
            }
        }

        private async Task UpdateStreamingTab()
        {
            _homeModel.IsStreamingTabVisible = await _homeViewModelHelper.IsStreamingSupported();
            _homeModel.StreamingTabGridWidth = _homeModel.IsStreamingTabVisible ? "*" : "0";
            if (_homeModel.IsStreamingTabVisible == false && _homeModel.TabContent.CurrentViewModel is StreamingViewModel)
            {
                await OnTabBarItemPressed(_selectedTab);
            }
        }

        private async Task UpdateDirectionalHearingTab()
        {
            _homeModel.IsDirectionalHearingTabVisible = await _homeViewModelHelper.IsDirectionalHearingSupported();
            _homeModel.DirectionalHearingTabGridWidth = _homeModel.IsDirectionalHearingTabVisible ? "*" : "0";
            if (_homeModel.IsDirectionalHearingTabVisible == false && _homeModel.TabContent.CurrentViewModel is DirectionalHearingViewModel)
            {
                await OnTabBarItemPressed(_selectedTab);
            }
        }

        /// <summary>
        /// A fresh TabHandlerClient derives the fallback tab from the current model flags. The view
        /// switches only when the selected Volume or CrosBiCros tab is marked not visible. After
        /// UpdateVolumeTab, that in practice means CrosBiCros is selected while it is not
        /// supported.
        /// </summary>
        private async Task SetSelectedTab()
        {
            var tabHandlerClient = new TabHandlerClient();
            _selectedTab = tabHandlerClient.ExecuteRule(_homeModel);
            if ((_homeModel.TabContent.SelectedTab == Tab.Volume && _homeModel.IsVolumeTabVisible != true) 
                || (_homeModel.TabContent.SelectedTab == Tab.CrosBiCros && _homeModel.IsCrosBiCrosTabVisible != true))
            {
                await OnTabBarItemPressed(_selectedTab);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Event handlers are removed here, so sources no longer call into this instance after
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            HearingSystemProvider.BleHearingSystemChanged -= OnBleHearingSystemChanged;
            ProgramService.ProgramChangedByUser -= OnProgramChangedByUser;
            _remoteControlClientHelper.Refresh -= RefreshUi;
            // Checked against current availability, so handlers attached while Bluetooth was
            // available but left in place after it became unavailable are not detached here.
            if (HearingSystemProvider.BluetoothAvailable)
            {
                BleHearingSystem.DeviceState().ConnectionStatusChanged -= OnConnectionStateChanged;
                BleHearingSystem.Program().Changed -= OnProgramChanged;
            }
            // Goes through the property setter, so bound views are notified that the model is
            // gone. The semaphore is disposed last, after every handler that could wait on it has
            // been detached.
            HomeModel = null;
            _semaphoreSlim.Dispose();
        }
    }
}
