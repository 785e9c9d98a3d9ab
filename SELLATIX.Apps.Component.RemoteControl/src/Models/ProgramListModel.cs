/*
 * Bindable list entry for one program. It pairs fixed identity and image fields with observable
 * display state such as images, tint colours, selection and focus. Observable properties go
 * through Set, while the plain auto-properties raise no change notification. The user-defined name
 * is not stored here; it is read from and written to the wrapped Program.
 */
using SELLATIX.Apps.Component.RemoteControl.Helpers;
using Xamarin.Forms;

namespace SELLATIX.Apps.Component.RemoteControl.Models
{
    public class ProgramListModel : BindableBase
    {
        private bool _isSelectionImageVisible;
        private string _programImage;
        private Color _programImageTintColor;
        private string _selectionImage;
        private Color _selectionImageTintColor;
        private bool _shouldFocusProgram;
        private string _editableProgramName;

        public int ProgramId { get; set; }

        public string ProgramName { get; set; }

        public string ActiveProgramImage { get; set; }

        public string PassiveProgramImage { get; set; }

        public Program Program { get; set; }

        public string EditableProgramName
        {
            get => _editableProgramName;
            set => Set(ref _editableProgramName, value);
        }

        /// <summary>
        /// Reads and writes Program.UserDefinedName directly, so Program must be set first or
        /// access throws NullReferenceException. The setter raises the change notification every
        /// time, even when the value is unchanged.
        /// </summary>
        public string UserDefinedProgramName
        {
            get => Program.UserDefinedName;
            set
            {
                Program.UserDefinedName = value;
                OnPropertyChanged(nameof(UserDefinedProgramName));
            }
        }

        public bool ShouldFocusProgram
        {
            get => _shouldFocusProgram;
            set => Set(ref _shouldFocusProgram, value);
        }

        public string ProgramImage
        {
            get => _programImage;
            set => Set(ref _programImage, value);
        }

        public Color ProgramImageTintColor
        {
            get => _programImageTintColor;
            set => Set(ref _programImageTintColor, value);
        }

        public string SelectionImage
        {
            get => _selectionImage;
            set => Set(ref _selectionImage, value);
        }

        public Color SelectionImageTintColor
        {
            get => _selectionImageTintColor;
            set => Set(ref _selectionImageTintColor, value);
        }

        public bool IsSelectionImageVisible
        {
            get => _isSelectionImageVisible;
            set => Set(ref _isSelectionImageVisible, value);
        }

        /// <summary>
        /// Defaults to black until a caller assigns another colour.
        /// </summary>
        private Color _programNameColor = Color.Black;

        public Color ProgramNameColor
        {
            get => _programNameColor;
            set => Set(ref _programNameColor, value);
        }

        /// <summary>
        /// The copy is shallow and shares the same Program instance, so setting
        /// UserDefinedProgramName on the clone also changes the original's name.
        /// </summary>
        public ProgramListModel Clone()
        {
            return (ProgramListModel)MemberwiseClone();
        }
    }
}
