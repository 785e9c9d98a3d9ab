/*
 * Shared base for the menu tiles. Each subclass sets MenuType in its constructor and supplies its
 * own dashboard command and Update. Initialize first maps MenuType to a localized header, then
 * awaits ReadProgressBarColors, a hook that does nothing unless overridden. Update takes the
 * latest wellbeing data once the tile is initialized.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Contracts.Commands;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel.Menu
{
    public abstract class MenuTileViewModel : ViewModelBase
    {
        private readonly ILocalizationService _localizationService;
        /// <summary>
        /// This is protected so subclasses can navigate from their dashboard commands.
        /// </summary>
        protected readonly INavigationService NavigationService;
        private MenuTileType _menuType;
        private string _tileHeader;
        public abstract IAsyncCommand NavigateToDashboardCommand { get; }
        public string TileHeader
        {
            get => _tileHeader;
            set => SetValue(ref _tileHeader, value);
        }

        public MenuTileType MenuType
        {
            get => _menuType;
            set => SetValue(ref _menuType, value);
        }

        protected MenuTileViewModel(
            IUiThreadService uiThreadService,
            ILocalizationService localizationService,
            INavigationService navigationService
        ) : base(uiThreadService)
        {
            _localizationService = localizationService;
            NavigationService = navigationService;
        }

        /// <summary>
        /// MenuType must be set before Initialize runs, because any value outside the four handled
        /// cases throws InvalidEnumArgumentException.
        /// </summary>
        protected void InitializeValues()
        {
            switch (MenuType)
            {
                case MenuTileType.HearingActivity:
                    TileHeader = _localizationService.GetLocalizedString("WellbeingNormeVan_Hearing_Title");
                    break;
                case MenuTileType.SocialActivity:
                    TileHeader = _localizationService.GetLocalizedString("WellbeingNormeVan_Social_Title");
                    break;
                case MenuTileType.StepCounter:
                    TileHeader = _localizationService.GetLocalizedString("WellbeingNormeVan_StepCounter_Title");
                    break;
                case MenuTileType.Movement:
                    TileHeader = _localizationService.GetLocalizedString("WellbeingNormeVan_Menu_Movement_Title");
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        public abstract Task Update(WellbeingData wellbeingData);

        /// <summary>
        /// The header is set before the colours, so an override of ReadProgressBarColors can rely
        /// on TileHeader already holding its localized text.
        /// </summary>
        public override async Task Initialize()
        {
            InitializeValues();
            await ReadProgressBarColors();
        }

        /// <summary>
        /// The default hook returns a finished task; the tiles shown here read their colours in
        /// their own Initialize overrides instead.
        /// </summary>
        protected virtual Task ReadProgressBarColors()
        {
            return Task.CompletedTask;
        }
    }
}
