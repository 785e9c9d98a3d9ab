using System.Threading.Tasks;

namespace Component.ADB2CAuthorization.Service
{
    /// <summary>
    /// Service which is responsible to handle basic alerts
    /// </summary>
    public interface IAlertService
    {
        /// <summary>
        /// Displays an alert sheet with a title and multiple options, and returns selected options
        /// by the user
        /// </summary>
        /// <param name="title">Sheet title</param>
        /// <param name="options">Sheet options</param>
        /// <returns>The selected sheet option by the user</returns>
        Task<string> DisplayAlertSheet(string title, params string[] options);

        /// <summary>
        /// Displays a simple alert
        /// </summary>
        /// <param name="title">Alert title</param>
        /// <param name="message">Alert message content</param>
        /// <param name="cancel">Text for cancel action</param>
        Task DisplayAlert(string title, string message, string cancel);
    }
}
