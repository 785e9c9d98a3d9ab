/*
 * Asynchronously fetches the WellbeingFeatureRequirements model from the Abstractions models.
 */
using System.Threading.Tasks;
using Component.Wellbeing.Abstractions.Models;

namespace Component.Wellbeing.NormeVan.Interfaces
{
    public interface IWellbeingFeatureRequirementsService
    {
        Task<WellbeingFeatureRequirements> GetWellbeingFeatureRequirements();
    }
}
