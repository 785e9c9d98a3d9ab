using System;
using Component.ADB2CAuthorization.Model;
using Component.ADB2CAuthorization.Service;
using Component.Contracts;
using Xamarin.Forms;

namespace DRALADEX
{
    /// <summary>
    /// The home screen's account tab: opens account management, whose results go to the App.
    /// </summary>
    public class AccountPage : ContentPage
    {
        public const string Path = "/account";

        public AccountPage(IAccountManagementService accountManagementService, ILocalizationService localizationService, Action<ManageAccountResult> onAccountManaged)
        {
            Content = new Button
            {
                Text = localizationService.GetLocalizedString("AccountManagement_Title"),
                Command = new Command(() => accountManagementService.ManageUserAccount(onAccountManaged)),
            };
        }
    }
}
