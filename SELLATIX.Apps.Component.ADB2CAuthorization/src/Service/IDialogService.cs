using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Shows dialog messages like error or account deletion verification when needed.
	/// </summary>
	public interface IDialogService
	{
		/// <summary>
		/// Shows the network error dialog.
		/// </summary>
		Task<bool> ShowNetworkErrorDialog();
        
		/// <summary>
		/// Shows the error dialog.
		/// </summary>
		Task<bool> ShowErrorDialog();
		
		/// <summary>
		/// Shows a dialog window
		/// </summary>
		Task<bool> ShowDialog(string title, string message, bool isInfoIcon = false, bool isDestructitive = false, bool enableCancelButton = true, string confirmText = "Ok");
	}
}
