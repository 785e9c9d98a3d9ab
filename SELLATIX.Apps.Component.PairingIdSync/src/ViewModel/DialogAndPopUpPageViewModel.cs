using SELLATIX.Apps.Component.PairingIdSync.Model;
using SELLATIX.Apps.Component.PairingIdSync.Services;
using System.Windows.Input;

namespace SELLATIX.Apps.Component.PairingIdSync.ViewModel
{
    /// <summary>
    /// A Dialog with close and link
    /// </summary>
    public class DialogAndPopUpPageViewModel
    {
        /// <summary>
        /// Gets or sets dialog title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets dialog message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets close action button command
        /// </summary>
        public ICommand ConfirmCommand { get; set; }

        /// <summary>
        /// Is header icon visible
        /// </summary>
        public bool IsHeaderIconVisible { get; set; }
    }
}
