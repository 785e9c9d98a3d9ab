/*
 * Builds a separate height instance from the source's preferred unit and its centimetre and inch
 * values.
 */
namespace Component.Wellbeing.NormeVan.Models
{
    public static class MetricAndImperialHeightExtensions
    {
        public static MetricAndImperialHeight CreateCopy(this MetricAndImperialHeight metricAndImperialHeight)
        {
            return new MetricAndImperialHeight(
                metricAndImperialHeight.PreferredUnit,
                metricAndImperialHeight.HeightInCm,
                metricAndImperialHeight.HeightInInches);
        }
    }
}
