/*
 * Declares asynchronous navigated-to, navigated-from and refresh hooks for a tab.
 */
using System.Threading.Tasks;

namespace SELLATIX.Apps.Component.RemoteControl.Helpers.Tab
{
    internal interface ITabAware
    {
        Task OnNavigatedTo();

        Task OnNavigatedFrom();

        Task Refresh();
    }
}
