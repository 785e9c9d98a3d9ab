/*
 * Lists the four menu tile kinds, with implicit values 0 to 3.
 */
namespace Component.Wellbeing.NormeVan.Helper
{
    public enum MenuTileType
    {
        StepCounter,
        Movement,
        SocialActivity,
        HearingActivity
    }
}
