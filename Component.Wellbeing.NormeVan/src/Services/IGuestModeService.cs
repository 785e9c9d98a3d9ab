/*
 * Asynchronously checks for guest mode and shows the guest mode popup.
 */
using System.Threading.Tasks;

namespace Component.Wellbeing.NormeVan.Services
{
    public interface IGuestModeService
    {
        Task<bool> IsInGuestMode();

        Task ShowGuestModePopup();
    }
}
