/*
 * Loads the modern theme's compiled XAML resources, then registers four image keys that share one
 * steps icon template.
 */
using System.Diagnostics.CodeAnalysis;

using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources.Themes.Modern
{ 
  [XamlCompilation(XamlCompilationOptions.Compile)]
  [ExcludeFromCodeCoverage]
  public partial class ThemableResources
  {
    public ThemableResources()
    {
      // Runs before the loop so the markup's resources are loaded before the extra keys join them.
      InitializeComponent();
      // The step pictures are the themed steps icon.
      foreach (var key in new[] { "Wellbeing.ActivityTileStepsImage", "Wellbeing.MainMenuStepsImage", "Wellbeing.TargetSettingsStepsImage", "Wellbeing.DistanceWalkedImage" })
      {
        // Each key gets its own ControlTemplate, all built from LoadStepsIconTemplate.
        Add(key, new Xamarin.Forms.ControlTemplate(LoadStepsIconTemplate));
      }
    }
  }
}
