/*
 * View model for the debug menu. It takes its option list once from the item service at
 * construction. When the view sets SelectedOption, it runs that item's Open action and then clears
 * the selection.
 */
using DRALADEX.DebugPages.Contracts;
using DRALADEX.DebugPages.Models;
using DRALADEX.Navigation.MVVM;
using System.Collections.ObjectModel;

namespace DRALADEX.Core.DebugPages.ViewModels
{
    public class DebugViewModel : PropertyChangedHandlerBase
    {
        private readonly IDebugViewItemService _debugViewItemService;

        private DebugViewItem _selectedOption;

        public ObservableCollection<DebugViewItem> Options { get; set; }

        public DebugViewItem SelectedOption
        {
            get => _selectedOption;
            set
            {
                // The field is assigned directly first so that the chosen item's action runs;
                // SetValue then stores null, so the getter reports no selection after the action.
                _selectedOption = value;
                _selectedOption?.Open?.Invoke();
                SetValue(ref _selectedOption, null);
            }
        }

        public string Title { get; set; }

        public DebugViewModel(IDebugViewItemService debugViewItemService)
        {
            _debugViewItemService = debugViewItemService;

            InitOptions();
            Title = "Debug Page";
        }

        private void InitOptions()
        {
            // With DebugViewItemService this is a snapshot filtered by
            // ShowRiskRelevantDebugViewItems at this moment, so later registrations or flag
            // changes do not appear in it.
            Options = _debugViewItemService.Options;
        }
    }
}
