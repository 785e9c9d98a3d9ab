using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.ADB2CAuthorization.Service
{
	/// <summary>
	/// Define platform-specific indicator service.
	/// </summary>
	public interface IActivityIndicatorService
	{
		/// <summary>
		/// Shows the platform-specific loading indicator.
		/// </summary>
		Task ShowLoadingIndicator();

		/// <summary>
		/// Hide the platform-specific loading indicator.
		/// </summary>
		Task HideLoadingIndicator();
	}
}
