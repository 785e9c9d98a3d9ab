/*
 * Holds the title, message and confirm command that FirstFitService fills before showing the
 * restart popup.
 */
using System.Windows.Input;

namespace SELLATIX.Apps.Component.PairingIdSync.ViewModel
{
    public class RestartHiInformationViewModel
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public ICommand ConfirmCommand { get; set; }
    }
}
