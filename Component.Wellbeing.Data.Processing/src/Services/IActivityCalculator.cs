using System.Threading.Tasks;
using Component.Wellbeing.Contracts.Models;

namespace Component.Wellbeing.Data.Processing.Services
{
    /// <summary>
    /// Interface used to aggregate different sources of wellbeing data into a single model
    /// </summary>
    public interface IActivityCalculator
    {
        /// <summary>
        /// Asynchronous method that returns data from all activity sources if allowed for wellbeing in the calling assembly
        /// </summary>
        Task<WellbeingData> CalculateWellbeingData();
    }
}
