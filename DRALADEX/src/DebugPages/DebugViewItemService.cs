/*
 * Keeps the registered debug menu items, ignoring any registration whose title is already taken,
 * and exposes them as a new collection filtered by the risk flag.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DRALADEX.DebugPages.Contracts;
using DRALADEX.DebugPages.Models;

namespace DRALADEX.DebugPages
{
    public class DebugViewItemService : IDebugViewItemService
    {
        private readonly ObservableCollection<DebugViewItem> _options;

        public DebugViewItemService()
        {
            _options = new ObservableCollection<DebugViewItem>();
        }

        /// <summary>
        /// Each read builds a new collection, so adding to the returned one registers nothing; with
        /// the flag off, risk-relevant items are left out.
        /// </summary>
        public ObservableCollection<DebugViewItem> Options => 
            new ObservableCollection<DebugViewItem>(ShowRiskRelevantDebugViewItems
                ? _options.AsEnumerable()
                : _options.Where(x => x.IsRiskRelevant == false));

        public void RegisterDebugViewItem(DebugViewItem itemToRegister)
        {
            // Titles are compared with ordinal ==, so a second item with the same title is dropped
            // silently even if its action differs.
            if (_options.Any(item => item.Title == itemToRegister.Title))
            {
                return;
            }

            _options.Add(itemToRegister);
        }

        public bool ShowRiskRelevantDebugViewItems { get; set; }
    }
}
