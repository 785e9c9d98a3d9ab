using System.Threading.Tasks;
using Component.Wellbeing.NormeVan.ViewModel;

namespace Component.Wellbeing.NormeVan.Interfaces
{
    /// <summary>
    /// Interface showing abstraction used to show sync reminder on dashboard
    /// </summary>
    public interface ISyncReminderService
    {
        /// <summary>
        /// Task used to check and display a reminder on the dashboard to complete a sync
        /// </summary>
        /// <param name="infoBannerViewModel">InfoBannerViewModel</param>
        Task CheckAndSetSyncReminder(InfoBannerViewModel infoBannerViewModel);
    }
}
