/*
 * Base link of a rule chain that picks the tab to show. Each link forwards to its successor, and
 * the last link returns the static ParentTab.
 */
using SELLATIX.Apps.Component.RemoteControl.Enums;
using SELLATIX.Apps.Component.RemoteControl.Models;

namespace SELLATIX.Apps.Component.RemoteControl.Handlers
{
    internal class TabHandler
    {
        private TabHandler _nextTabHandler;
        /// <summary>
        /// Static, so all handlers share it, and a value left by an earlier run is returned when no
        /// rule matches.
        /// </summary>
        internal static Tab ParentTab { get; set; }

        internal void SetSuccessorRule(TabHandler nextTabHandler)
        {
            _nextTabHandler = nextTabHandler;
        }

        internal virtual Tab ExecuteRule(HomeModel homeModel)
        {
            if (_nextTabHandler != null)
            {
                return _nextTabHandler.ExecuteRule(homeModel);
            }

            return ParentTab;
        }
    }
}
