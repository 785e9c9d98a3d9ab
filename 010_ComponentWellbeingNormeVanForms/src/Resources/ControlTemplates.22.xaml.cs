#pragma warning disable SA1300 // ElementMustBeginWithUpperCaseLetter

using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    /// <summary>
    /// Class ControlTemplates.
    /// Implements the <see cref="Xamarin.Forms.ResourceDictionary" />.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ResourceDictionary" />
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlTemplates : ResourceDictionary
    {
    }
}

#pragma warning restore SA1300 // ElementMustBeginWithUpperCaseLetter
