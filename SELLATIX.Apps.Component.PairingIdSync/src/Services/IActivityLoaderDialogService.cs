using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.PairingIdSync.Services
{
    /// <summary>
    /// The busy popup shown while the setup page loads.
    /// </summary>
    public interface IActivityLoaderDialogService
    {
        Task ShowLoader();

        Task DismissLoader();
    }
}
