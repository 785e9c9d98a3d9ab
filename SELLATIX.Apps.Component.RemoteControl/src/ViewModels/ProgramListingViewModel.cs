/*
 * Shows the programs held by the program service and marks the one the master side reports as
 * current, using tint, image and a checkmark; tapping a program switches the hearing aids to it.
 * The edit toggle changes what a tap does: it puts a clone of the row into EditedProgram, carrying
 * the user-defined name to edit. Save copies the trimmed name back onto the matching row in
 * Programs and hands that row's program to the service, while Cancel and Save both clear
 * EditedProgram. Tracking records program switches, entering edit mode and, on leaving it, the
 * number of names changed in between.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using Component.Branding.Enums;
using Component.Branding.Services;
using Component.Contracts;
using Component.Contracts.Models;
using Microsoft.Extensions.Logging;
using RENBEVIA.Foundation.Shared.Abstractions.Models;
using SELLATIX.Apps.Component.RemoteControl.Constants;
using SELLATIX.Apps.Component.RemoteControl.Contracts;
using SELLATIX.Apps.Component.RemoteControl.Contracts.Internals;
using SELLATIX.Apps.Component.RemoteControl.Models;
using Xamarin.Forms;

namespace SELLATIX.Apps.Component.RemoteControl.ViewModels
{
    /// <summary>
    /// The program list: tapping a program switches the hearing aids to it; in edit mode tapping a
    /// program opens its name for editing (a copy of the row), and saving stores the new name.
    /// </summary>
    internal class ProgramListingViewModel : BaseViewModel, INavigatedAware
    {
        /// <summary>
        /// Image name of the checkmark shown beside the current program.
        /// </summary>
        private const string SelectionImage = "checkmark";
        private readonly INavigationService _navigationService;
        private readonly IBrandingService _brandingService;
        private readonly IDataTrackingService _dataTrackingService;
        private readonly IRemoteControlClientHelper _remoteControlClientHelper;
        private ObservableCollection<ProgramListModel> _programs = new ObservableCollection<ProgramListModel>();
        private bool _isEditMode;
        private ProgramListModel _editedProgram;
        private ProgramListModel _selectedProgram;
        /// <summary>
        /// Names changed since edit mode was last entered; reset to 0 on entering and reported on
        /// leaving.
        /// </summary>
        private int _numberOfProgramNamesModified;

        public ProgramListingViewModel(IHearingSystemProvider hearingSystemProvider,
            IProgramService programService,
            ILogger<ProgramListingViewModel> logger,
            INavigationService navigationService,
            IBrandingService brandingService,
            IDataTrackingService dataTrackingService,
            IRemoteControlClientHelper remoteControlClientHelper)
            : base(hearingSystemProvider, programService, logger)
        {
            _navigationService = navigationService;
            _brandingService = brandingService;
            _dataTrackingService = dataTrackingService;
            _remoteControlClientHelper = remoteControlClientHelper;
            SelectProgramCommand = new AsyncCommand<ProgramListModel>(OnProgramSelected);
            EditCommand = new AsyncCommand(OnEdit);
            SaveCommand = new AsyncCommand(OnSave);
            // Cancel only drops the edited copy; the row in Programs was never touched, so there
            // is nothing to roll back.
            CancelCommand = new AsyncCommand(() => Task.FromResult(EditedProgram = null));
            CloseCommand = new AsyncCommand(() => _navigationService.GoBackAsync());
        }

        public ObservableCollection<ProgramListModel> Programs
        {
            get => _programs;
            set => Set(ref _programs, value);
        }

        public bool IsEditMode
        {
            get => _isEditMode;
            set => Set(ref _isEditMode, value);
        }

        /// <summary>
        /// The copy of the program whose name is being edited; null when none is.
        /// </summary>
        public ProgramListModel EditedProgram
        {
            get => _editedProgram;
            set => Set(ref _editedProgram, value);
        }

        /// <summary>
        /// The list's selection; cleared once handled, so the same program can be tapped again.
        /// </summary>
        public ProgramListModel SelectedProgram
        {
            get => _selectedProgram;
            set => Set(ref _selectedProgram, value);
        }

        public IAsyncCommand<ProgramListModel> SelectProgramCommand { get; }

        public IAsyncCommand EditCommand { get; }

        public IAsyncCommand SaveCommand { get; }

        public IAsyncCommand CancelCommand { get; }

        public IAsyncCommand CloseCommand { get; }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Rebuilt from the service's programs on each visit and assigned through the property,
            // so the binding is notified of the new collection.
            Programs = new ObservableCollection<ProgramListModel>(ProgramService.Programs);
            ShowCurrentProgramAsync().SafeFireAndForget();
        }

        private async Task ShowCurrentProgramAsync()
        {
            // Keeps Unknown if the read does not assign a value, and the rows are then compared
            // against that value.
            var currentProgramId = ProgramId.Unknown;
            await ReadFromHearingAidsAsync(async () => currentProgramId = await ProgramService.GetCurrentProgramIdAsync(HearingSystemProvider.MasterSide));

            // Both colours are fetched once, before the loop, rather than once per row.
            var selectedColor = await _brandingService.GetColor(ColorName.MetaBlue.ToString());
            var unselectedColor = await _brandingService.GetColor(ColorName.MetaGray.ToString());
            foreach (var program in Programs)
            {
                // The current id is an enum, so it is cast to byte to compare it with the row's
                // numeric id.
                var isSelected = program.ProgramId == (byte)currentProgramId;
                program.ProgramImage = isSelected ? program.ActiveProgramImage : program.PassiveProgramImage;
                program.ProgramImageTintColor = isSelected ? selectedColor : unselectedColor;
                program.SelectionImage = SelectionImage;
                // The checkmark is always tinted with the selected colour; only its visibility
                // follows the current program.
                program.SelectionImageTintColor = selectedColor;
                program.IsSelectionImageVisible = isSelected;
                program.ProgramNameColor = isSelected ? selectedColor : Color.Black;
            }
        }

        private async Task OnProgramSelected(ProgramListModel program)
        {
            if (program == null)
            {
                return;
            }

            SelectedProgram = null;

            if (IsEditMode)
            {
                // Edits go to a clone, so the visible row keeps its name until Save copies it
                // back; the edit field starts from the user-defined name.
                var editedProgram = program.Clone();
                editedProgram.EditableProgramName = program.UserDefinedProgramName;
                editedProgram.ShouldFocusProgram = true;
                EditedProgram = editedProgram;
                return;
            }

            // The row's id is narrowed to byte and cast to the enum for the write, and the
            // helper's tone status error display is handed to the write. Only a successful write
            // is tracked and followed by a fresh read of the current program, which moves the
            // marks.
            if (await WriteToHearingAidsAsync(() => ProgramService.WriteAsync((ProgramId)(byte)program.ProgramId, CancellationToken.None), _remoteControlClientHelper.DisplayToneStatusErrorAsync))
            {
                await TrackAsync(DataTrackingFieldNames.ProgramSwitch, program.ProgramId);
                await ShowCurrentProgramAsync();
            }
        }

        /// <summary>
        /// Enters or leaves edit mode; leaving it tracks how many names were changed meanwhile.
        /// </summary>
        private async Task OnEdit()
        {
            // Any open edit is dropped on both toggles and is not saved.
            IsEditMode = !IsEditMode;
            EditedProgram = null;
            if (IsEditMode)
            {
                _numberOfProgramNamesModified = 0;
                await TrackAsync(DataTrackingFieldNames.ProgramNamesEditMode, true);
            }
            else
            {
                await TrackAsync(DataTrackingFieldNames.NumberOfProgramNamesModified, _numberOfProgramNamesModified);
            }
        }

        /// <summary>
        /// A blank name brings back the program's own name.
        /// </summary>
        private Task OnSave()
        {
            // Finds the original row by id; when no edit is open, the right side of the comparison
            // is null.
            var program = Programs.FirstOrDefault(candidate => candidate.ProgramId == EditedProgram?.ProgramId);
            if (program != null)
            {
                // Empty or whitespace-only input becomes null; otherwise surrounding spaces are
                // trimmed, so "  Car " is stored as "Car".
                var name = string.IsNullOrWhiteSpace(EditedProgram.EditableProgramName) ? null : EditedProgram.EditableProgramName.Trim();
                // Unchanged names are neither stored nor counted, so saving the same name again
                // leaves the count as it was.
                if (name != program.UserDefinedProgramName)
                {
                    program.UserDefinedProgramName = name;
                    // Called after the row has been renamed, handing the row's Program to the
                    // service.
                    ProgramService.UpdatePrograms(program.Program);
                    _numberOfProgramNamesModified++;
                }
            }

            EditedProgram = null;
            return Task.CompletedTask;
        }

        private Task TrackAsync(string fieldName, object value)
        {
            // Every event sent from here is an RCChange with one field, and the value goes as
            // text: true becomes "True", and a count of 2 becomes "2".
            return _dataTrackingService.TrackEvent(new DataTrackingEvent(DataTrackingEvents.RCChange) { { fieldName, value.ToString() } });
        }
    }
}
