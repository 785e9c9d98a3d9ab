namespace Component.Wellbeing.NormeVan.Forms.Resources
{
    using Xamarin.Forms;

    public partial class ControlTemplates : ResourceDictionary
    {
    }
}
