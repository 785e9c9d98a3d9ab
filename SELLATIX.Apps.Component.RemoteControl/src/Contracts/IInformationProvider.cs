/*
 * Queries about the capabilities of the connected hearing system, each answered asynchronously as
 * yes or no.
 */
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts
{
    public interface IInformationProvider
    {
        Task<bool> IsVolumeControlDecoupled();

        Task<bool> IsAnyProgramSupportsTinnitus();

        Task<bool> IsAnyProgramSupportsSoundBalance();

        Task<bool> IsDirectionalHearingSupported();
    }
}
