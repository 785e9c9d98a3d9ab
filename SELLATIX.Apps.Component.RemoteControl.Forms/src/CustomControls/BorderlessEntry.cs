/*
 * Subclasses Entry without adding members, so it inherits all of Entry's behaviour unchanged.
 */
using Xamarin.Forms;

namespace SELLATIX.Apps.Component.RemoteControl.Forms.Views.CustomControls
{
    internal class BorderlessEntry : Entry
    {
    }
}
