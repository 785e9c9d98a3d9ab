using System;
using Component.Contracts.Models;
using SELLATIX.Apps.Component.RemoteControl.Contracts;

namespace SELLATIX.Apps.Component.RemoteControl.Services
{
    /// <summary>
    /// Hands the volume changes of this component to the other components, which listen through
    /// Component.Contracts.INotifyVolumeChanged.
    /// </summary>
    internal class NotifyVolumeChangedService : INotifyVolumeChangedService
    {
        public event EventHandler<VolumeChangedEventArgs> VolumeChanged;

        public void Notify(object sender, VolumeChangedEventArgs volumeChangedEventArgs)
        {
            VolumeChanged?.Invoke(sender, volumeChangedEventArgs);
        }
    }
}
