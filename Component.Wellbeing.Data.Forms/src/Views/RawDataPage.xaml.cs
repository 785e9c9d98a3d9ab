/*
 * Shows a XAML-compiled page whose bindings resolve against a caller-supplied RawDataViewModel.
 */
using Component.Wellbeing.Data.Processing.ViewModels;

namespace Component.Wellbeing.Data.Forms.Views
{
  using Xamarin.Forms;
  using Xamarin.Forms.Xaml;

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class RawDataPage : ContentPage
  {
    public RawDataPage(RawDataViewModel viewModel)
    {
      InitializeComponent();
      // Set after InitializeComponent, so the elements created from XAML already exist and inherit
      // this context.
      BindingContext = viewModel;
    }
  }
}
