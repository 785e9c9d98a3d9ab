using Component.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace SELLATIX.Apps.Component.PairingIdSync.View
{
    /// <summary>
    /// A popup with a title, a message and OK (ConfirmCommand); a warning sign heads it when
    /// IsHeaderIconVisible is set. It shows the error dialogs and the restart prompt.
    /// </summary>
    public class DialogAndPopupView : PopupPage
    {
        public DialogAndPopupView(ILocalizationService localizationService)
        {
            var icon = new Label { Text = "⚠" };
            icon.SetBinding(IsVisibleProperty, new Binding("IsHeaderIconVisible") { FallbackValue = false });
            var title = new Label();
            title.SetBinding(Label.TextProperty, "Title");
            var message = new Label();
            message.SetBinding(Label.TextProperty, "Message");
            var confirm = new Button { Text = localizationService.GetLocalizedString("Ok") };
            confirm.SetBinding(Button.CommandProperty, "ConfirmCommand");
            Content = new StackLayout { Children = { icon, title, message, confirm } };
        }
    }
}
