/*
 * Declares an asynchronously startable and stoppable service with a started flag.
 */
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts.Internals
{
    internal interface IFeatureService
    {
        bool IsServiceStarted { get; }

        Task StartAsync();

        Task StopAsync();
    }
}
