/*
 * A single asynchronous operation that migrates target goal settings.
 */
using System.Threading.Tasks;

namespace Component.Wellbeing.NormeVan.Services
{
    public interface IMigrateTargetGoalSettings
    {
        Task Migrate();
    }
}
