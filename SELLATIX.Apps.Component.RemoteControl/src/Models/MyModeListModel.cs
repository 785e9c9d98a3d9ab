/*
 * Adds a title, a description and a selection flag to a MyModeModel; Image yields ActiveImage when
 * the item is selected and PassiveImage otherwise.
 */
using RENBEVIA.Foundation.Shared.Abstractions.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Models
{
    class MyModeListModel : MyModeModel
    {
        private bool _isSelected;

        public string Title { get; }
        public string Description { get; }

        public string Image => IsSelected ? ActiveImage : PassiveImage;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                Set(ref _isSelected, value);
                // Image is computed rather than stored, so its change is raised here by hand, even
                // when Set kept the same value.
                OnPropertyChanged(nameof(Image));
            }
        }


        public MyModeListModel(TemporaryHearingInstrumentSetting myMode, string title, string description, string activeImage, string passiveImage)
            : base(myMode, activeImage, passiveImage)
        {
            Title = title;
            Description = description;
        }
    }
}
