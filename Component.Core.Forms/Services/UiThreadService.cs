using System;
using System.Threading.Tasks;
using Component.Contracts;
using Xamarin.Forms;

namespace Component.Core.Forms.Services
{
    /// <summary>
    /// Runs work on the main thread: at once when already there, else queued to it.
    /// </summary>
    public class UiThreadService : IUiThreadService
    {
        public Task ExecuteOnUiThread(Action action)
        {
            if (!Device.IsInvokeRequired)
            {
                action();
                return Task.CompletedTask;
            }
            return Device.InvokeOnMainThreadAsync(action);
        }

        public Task ExecuteOnUiThread(Func<Task> action)
        {
            return Device.IsInvokeRequired ? Device.InvokeOnMainThreadAsync(action) : action();
        }
    }
}
