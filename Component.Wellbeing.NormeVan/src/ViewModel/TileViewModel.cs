/*
 * Hosts one tile whose content view model is chosen by tile type. Initialize records the type,
 * maps it to a content view model class, resolves that class from the application's service
 * provider and initializes it, then pushes empty data through Update. Later Update calls forward
 * the data to the content view model, and do nothing while none is set.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Component.Contracts;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.NormeVan.ViewModel.HearingActivity;
using Component.Wellbeing.NormeVan.ViewModel.PhysicalActivity;
using Component.Wellbeing.NormeVan.ViewModel.SocialActivity;
using Component.Wellbeing.NormeVan.ViewModel.StepCounter;
using Component.Wellbeing.Contracts;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class TileViewModel : ViewModelBase
    {
        private TileContentViewModel _tileContentViewModel;
        private TileType _tileType;
        /// <summary>
        /// Tiles start out visible and stay that way until this is set to false.
        /// </summary>
        private bool _isTileVisible = true;

        public TileType TileType
        {
            get => _tileType;
            set => SetValue(ref _tileType, value);
        }

        public TileContentViewModel TileContentViewModel
        {
            get => _tileContentViewModel;
            set => SetValue(ref _tileContentViewModel, value);
        }

        public bool IsTileVisible
        {
            get => _isTileVisible;
            set => SetValue(ref _isTileVisible, value);
        }

        public TileViewModel(IUiThreadService uiThreadService)
            : base(uiThreadService)
        {
        }

        public virtual async Task Initialize(TileType tileType)
        {
            TileType = tileType;

            await InitializeContentViewModel(tileType);

            Update(new WellbeingData(new System.Collections.Generic.List<ActualActivity>(), new System.Collections.Generic.List<HistoricActivity>()));
        }

        private async Task InitializeContentViewModel(TileType tileType)
        {
            var tileContentViewModelType = GetTypeOfTileContentViewModel(tileType);
            // The mapped type has to be registered with the service provider; the result is cast
            // to the content base class.
            TileContentViewModel = (TileContentViewModel)Startup.ServiceProvider.GetService(tileContentViewModelType);
            await TileContentViewModel.Initialize();
        }

        /// <summary>
        /// Each of the six handled tile types maps to exactly one class; any other value throws
        /// InvalidEnumArgumentException.
        /// </summary>
        private static Type GetTypeOfTileContentViewModel(TileType tileType)
        {
            switch (tileType)
            {
                case TileType.HearingActivity:
                    return typeof(HearingActivityTileContentViewModel);
                case TileType.Movement:
                    return typeof(PhysicalActivityTileContentViewModel);
                case TileType.DetailedMovement:
                    return typeof(PhysicalActivityDetailsTileContentViewModel);
                case TileType.SocialActivity:
                    return typeof(SocialActivityTileContentViewModel);
                case TileType.StepCounter:
                    return typeof(StepCounterTileContentViewModel);
                case TileType.DistanceAndCalories:
                    return typeof(DistanceAndCaloriesTileViewModel);
                default:
                    throw new InvalidEnumArgumentException(nameof(tileType), (int) tileType, typeof(TileType));
            }
        }

        public virtual void Update(WellbeingData wellbeingData)
        {
            // Null-conditional, so calling this before Initialize has set the content does
            // nothing.
            TileContentViewModel?.Update(wellbeingData);
        }
    }
}
