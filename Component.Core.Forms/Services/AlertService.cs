using System.Threading.Tasks;
using Component.Contracts;
using Xamarin.Forms;

namespace Component.Core.Forms.Services
{
    /// <summary>
    /// Shows alerts over the application's main page; the platform's alert has no icon.
    /// </summary>
    public class AlertService : IAlertService
    {
        public Task CreateAlert(string message, string title, string ok, string icon = null)
        {
            return Application.Current.MainPage.DisplayAlert(title, message, ok);
        }
    }
}
