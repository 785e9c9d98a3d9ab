/*
 * Describes one debug menu entry: its title, whether it is risk-relevant, and the action that runs
 * when it is selected.
 */
using System;

namespace DRALADEX.DebugPages.Models
{
    public class DebugViewItem
    {
        public bool IsRiskRelevant { get; set; }

        public Action Open { get; set; }

        public string Title { get; set; }

        public static DebugViewItem From(string title, bool isRiskRelevant, Action open)
        {
            return new DebugViewItem
            {
                Title = title,
                IsRiskRelevant = isRiskRelevant,
                Open = open
            };
        }

        /// <summary>
        /// This overload leaves IsRiskRelevant false, so the item is listed even when risk-relevant
        /// items are hidden.
        /// </summary>
        public static DebugViewItem From(string title, Action open)
        {
            return new DebugViewItem
            {
                Title = title,
                Open = open
            };
        }
    }
}
