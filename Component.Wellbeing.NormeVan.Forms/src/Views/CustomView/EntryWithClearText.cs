using System.Windows.Input;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Views.CustomView
{
    /// <summary>
    /// An entry with a clear button while editing, which runs <see cref="UnfocusedCommand"/>
    /// with its text when it loses the focus.
    /// </summary>
    public class EntryWithClearText : Entry
    {
        public static readonly BindableProperty UnfocusedCommandProperty =
            BindableProperty.Create(nameof(UnfocusedCommand), typeof(ICommand), typeof(EntryWithClearText));

        public EntryWithClearText()
        {
            ClearButtonVisibility = ClearButtonVisibility.WhileEditing;
            Unfocused += (sender, e) =>
            {
                if (UnfocusedCommand?.CanExecute(Text) == true)
                {
                    UnfocusedCommand.Execute(Text);
                }
            };
        }

        public ICommand UnfocusedCommand
        {
            get => (ICommand)GetValue(UnfocusedCommandProperty);
            set => SetValue(UnfocusedCommandProperty, value);
        }
    }
}
