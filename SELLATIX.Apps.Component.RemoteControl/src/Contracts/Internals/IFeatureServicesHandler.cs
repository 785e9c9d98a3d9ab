/*
 * Declares starting and stopping feature services, both asynchronously.
 */
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IFeatureServicesHandler
    {
        Task StartServices();
        Task StopServices();
    }
}
