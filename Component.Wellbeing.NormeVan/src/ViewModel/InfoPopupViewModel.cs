/*
 * Holds the title and content of a generic info popup. Because the setters are private, both are
 * set together through InitializeInfoPopup, typically right before the popup is shown.
 */
using Component.Command;
using Component.Contracts;
using Component.Contracts.Commands;

namespace Component.Wellbeing.NormeVan.ViewModel
{
    public class InfoPopupViewModel : ViewModelBase
    {
        private readonly IPopupNavigationService _popUpNavigationService;
        private string _content;
        private string _title;

        public IAsyncCommand CloseActivityInfoPopupCommand { get; private set; }

        public string Content
        {
            get => _content;
            private set => SetValue(ref _content, value);
        }

        public string Title
        {
            get => _title;
            private set => SetValue(ref _title, value);
        }

        public InfoPopupViewModel(
            IUiThreadService uiThreadService,
            IPopupNavigationService popUpNavigationService)
            : base(uiThreadService)
        {
            _popUpNavigationService = popUpNavigationService;
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            // Closing removes every open popup, not only this one.
            CloseActivityInfoPopupCommand = new AsyncCommand(_ => _popUpNavigationService.RemoveAllPopupAsync());
        }

        /// <summary>
        /// Overwrites both values on each call, so one instance can be reused for different info
        /// texts.
        /// </summary>
        public void InitializeInfoPopup(string title, string content)
        {
            Title = title;
            Content = content;
        }
    }
}
