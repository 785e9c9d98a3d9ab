/*
 * Holds the state for a single progress bar: a current value, a maximum and a primary text colour.
 * The colour is loaded from the colour repository in Initialize, and Update sets both numbers
 * together. ProgressBarStatus is the only setter that raises change notifications for the derived
 * IsBarFull and ProgressBarStatusInverse.
 */
using System.Drawing;
using System.Threading.Tasks;
using Component.Contracts;

namespace Component.Wellbeing.NormeVan.ViewModel.SocialActivity
{
    public class ProgressBarViewModel : ViewModelBase
    {
        private readonly IColorRepository _colorRepository;
        private Color _primaryTextColor;
        private int _progressBarStatus;
        private int _maxProgressBarValue;

        public ProgressBarViewModel(IUiThreadService uiThreadService, IColorRepository colorRepository) : base(uiThreadService)
        {
            _colorRepository = colorRepository;
            // Starting at 1 means that before any Update, a status of 0 reads as not full, with an
            // inverse of 1.
            _maxProgressBarValue = 1;
        }

        public override async Task Initialize()
        {
            // This writes the field directly and skips SetValue, so it raises no change
            // notification for PrimaryTextColor.
            _primaryTextColor = await _colorRepository.Retrieve(ColorKeys.DailyGoals_ProgressPrimaryTextColor);
            await base.Initialize();
        }

        public int ProgressBarStatus
        {
            get => _progressBarStatus;
            set
            {
                SetValue(ref _progressBarStatus, value);
                // The derived properties are always re-announced, even when SetValue sees no
                // change, because Update may have changed the maximum alone.
                OnPropertyChanged(nameof(ProgressBarStatusInverse));
                OnPropertyChanged(nameof(IsBarFull));
            }
        }

        /// <summary>
        /// Only exact equality counts as full, so with max 10 a status of 10 is full and a status
        /// of 11 is not.
        /// </summary>
        public bool IsBarFull => ProgressBarStatus == _maxProgressBarValue;

        /// <summary>
        /// Example: with max 10 and status 3 this gives 7. It goes negative when the status exceeds
        /// the maximum.
        /// </summary>
        public int ProgressBarStatusInverse => _maxProgressBarValue - _progressBarStatus;

        public Color PrimaryTextColor
        {
            get => _primaryTextColor;
            set => SetValue(ref _primaryTextColor, value);
        }

        public void Update(int progress, int maxProgress)
        {
            _maxProgressBarValue = maxProgress;
            // The maximum must be stored first, because the status setter raises notifications for
            // IsBarFull and ProgressBarStatusInverse, which read it.
            ProgressBarStatus = progress;
        }
    }
}
