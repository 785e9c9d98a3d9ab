/*
 * Declares a ping, a bool full-graph capability check, and a graph fetch whose fullGraph flag
 * defaults to true.
 */
namespace Component.DigitalAssistant.Services
{
    using System.Threading.Tasks;
    using Component.DigitalAssistant.Models;
    using Component.DigitalAssistant.Wrapper.Model;

    public interface IDialogGraphService
    {
        Task<bool> Ping();

        Task<bool> SupportsFullGraph();

        Task<GraphInfo> GetGraph(DialogGraphRequestModel dialogGraphRequestModel, bool fullGraph = true);
    }
}
