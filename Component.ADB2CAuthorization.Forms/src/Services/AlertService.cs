using Component.ADB2CAuthorization.Service;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Component.ADB2CAuthorization.Forms.Services
{
    /// <summary>
    /// AlertService class
    /// </summary>
    /// <seealso cref="IAlertService" />
    [ExcludeFromCodeCoverage]
    public class AlertService : IAlertService
    {
        /// <summary>
        /// Displays the alert sheet.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        public Task<string> DisplayAlertSheet(string title, params string[] options)
        {
            // Both cancel and destruction are null, so the sheet shows only the given options. The
            // task's result is the chosen option text, or whatever the platform returns when the
            // sheet is dismissed without a choice.
            return Application.Current.MainPage.DisplayActionSheet(title, null, null, options);
        }

        /// <summary>
        /// Displays the alert.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="cancel">The cancel.</param>
        /// <returns></returns>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            // This uses Application.Current.MainPage, so it needs a main page to be set before it
            // is called.
            return Application.Current.MainPage.DisplayAlert(title, message, cancel);
        }
    }
}
