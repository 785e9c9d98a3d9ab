using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using Component.ADB2CAuthorization.Forms.MarkupExtension;

namespace Component.ADB2CAuthorization.Forms.View
{
    /// <summary>
    /// Account Management Page.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountManagementPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountManagementPage"/> class.
        /// </summary>
        /// <param name="vm">The vm.</param>
        public AccountManagementPage(AccountManagementViewModel vm)
        {
            // BindingContext is set before InitializeComponent so the XAML bindings, including the
            // list's items and selection command, resolve against the view model as soon as they
            // are created.
            BindingContext = vm;
            InitializeComponent();
        }
    }
}
