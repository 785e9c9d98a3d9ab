/*
 * Builds a separate weight instance from the source's preferred unit and its kilogram and pound
 * values.
 */
namespace Component.Wellbeing.NormeVan.Models
{
    public static class MetricAndImperialWeightExtensions
    {
        public static MetricAndImperialWeight CreateCopy(this MetricAndImperialWeight metricAndImperialWeight)
        {
            return new MetricAndImperialWeight(
                metricAndImperialWeight.PreferredUnit,
                metricAndImperialWeight.WeightInKg,
                metricAndImperialWeight.WeightInPounds);
        }
    }
}
