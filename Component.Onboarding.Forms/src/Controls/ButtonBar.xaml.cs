using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Onboarding.Forms.Controls
{
	/// <summary>
	/// Button bar
	/// </summary>
	/// <seealso cref="ContentView" />
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[ExcludeFromCodeCoverage]
	public partial class ButtonBar : ContentView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBar"/> class.
		/// </summary>
		public ButtonBar()
		{
			// Builds the compiled XAML layout; its bindings use whatever BindingContext the
			// hosting page passes down.
			this.InitializeComponent();
		}
	}
}
