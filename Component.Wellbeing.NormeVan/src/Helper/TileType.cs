/*
 * Lists six tile kinds, with values 0 to 5; the order differs from MenuTileType, so numeric values
 * don't match across the two.
 */
namespace Component.Wellbeing.NormeVan.Helper
{
    public enum TileType
    {
        Movement,
        DetailedMovement,
        SocialActivity,
        HearingActivity,
        StepCounter,
        DistanceAndCalories
    }
}
