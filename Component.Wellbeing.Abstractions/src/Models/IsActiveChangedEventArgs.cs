/*
 * Carries the active flag as it was before and after a change.
 */
using System;

namespace Component.Wellbeing.Abstractions.Models
{
    public class IsActiveChangedEventArgs : EventArgs
    {
        public bool PreviousState { get; }
        public bool NewState { get; }

        /// <summary>
        /// Both values are stored as given; nothing here checks that they differ.
        /// </summary>
        public IsActiveChangedEventArgs(bool previousState, bool newState)
        {
            PreviousState = previousState;
            NewState = newState;
        }
    }
}
