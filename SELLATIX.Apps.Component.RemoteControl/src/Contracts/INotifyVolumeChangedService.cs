/*
 * Extends the volume change notification contract with a method that takes a sender and event
 * arguments.
 */
using Component.Contracts;
using Component.Contracts.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Contracts
{
    internal interface INotifyVolumeChangedService : INotifyVolumeChanged
    {
        void Notify(object sender, VolumeChangedEventArgs volumeChangedEventArgs);
    }
}
