/*
 * Asks asynchronously whether the hearing system supports step counting.
 */
using System.Threading.Tasks;

namespace Component.Wellbeing.Contracts.Services
{
    public interface IHearingSystemFacade
    {
        Task<bool> IsStepCounterSupported();
    }
}
