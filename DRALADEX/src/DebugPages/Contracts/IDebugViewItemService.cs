/*
 * Contract for registering debug menu items and reading them back, with a switch that decides
 * whether risk-relevant items are included.
 */
using System.Collections.ObjectModel;
using DRALADEX.DebugPages.Models;

namespace DRALADEX.DebugPages.Contracts
{
    public interface IDebugViewItemService
    {
        ObservableCollection<DebugViewItem> Options { get; }

        bool ShowRiskRelevantDebugViewItems { get; set; }

        void RegisterDebugViewItem(DebugViewItem itemToRegister);
    }
}
