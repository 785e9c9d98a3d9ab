/*
 * Displays a message alert, or a titled option sheet returning a string.
 */
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	public interface IAlertService
	{
		Task<string> DisplayAlertSheet(string title, params string[] options);

		Task DisplayAlert(string title, string message, string cancel);
	}
}
