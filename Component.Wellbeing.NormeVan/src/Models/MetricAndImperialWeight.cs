using System;
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.Models
{
    /// <summary>
    /// Class MetricAndImperialWeight.
    /// Implements the <see cref="T:System.IEquatable{Component.Wellbeing.NormeVan.Models.MetricAndImperialWeight}" />
    /// </summary>
    /// <seealso cref="T:System.IEquatable{Component.Wellbeing.NormeVan.Models.MetricAndImperialWeight}" />
    public sealed class MetricAndImperialWeight : IEquatable<MetricAndImperialWeight>
    {
        /// <summary>Gets the weight measured in kilograms.</summary>
        /// <value>The weight in kg.</value>
        public double WeightInKg { get; }

        /// <summary>Gets the weight measured in pounds.</summary>
        /// <value>The weight in pounds.</value>
        public double WeightInPounds { get; }

        /// <summary>Initializes a new instance of the <see cref="MetricAndImperialWeight" /> class.</summary>
        /// <param name="preferredUnit">The preferred unit.</param>
        /// <param name="weightInKg">The weight in kg.</param>
        /// <param name="weightInPounds">The weight in pounds.</param>
        public MetricAndImperialWeight(MeasurementUnit preferredUnit, double weightInKg, double weightInPounds)
        {
            // Kilograms and pounds are stored as passed; nothing here converts one from the other
            // or checks that they agree.
            PreferredUnit = preferredUnit;
            WeightInKg = weightInKg;
            WeightInPounds = weightInPounds;
        }

        /// <summary>Gets the preferred unit for weight.</summary>
        /// <value>The preferred unit of the weight.</value>
        public MeasurementUnit PreferredUnit { get; }

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        public bool Equals(MetricAndImperialWeight other)
        {
            // The is-null pattern skips the overloaded == operator, which would otherwise route
            // back into Equals.
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Matching kilograms and pounds with a different preferred unit still compare unequal.
            if (PreferredUnit == other.PreferredUnit)
            {
                // Exact comparison with no tolerance, so 70.0 and 70.0000001 differ;
                // double.Equals, unlike ==, treats NaN as equal to NaN.
                if (WeightInKg.Equals(other.WeightInKg))
                {
                    return WeightInPounds.Equals(other.WeightInPounds);
                }
            }

            return false;
        }

        /// <summary>Determines whether the specified object is equal to the current object.</summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match; the class is sealed, so the cast below cannot fail.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MetricAndImperialWeight)obj);
        }

        /// <summary>Return the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Hashes the same three fields Equals compares, so equal instances hash alike; the 397
            // multiplier spreads each field and overflow wraps in an unchecked context.
            return ((((int)PreferredUnit * 397) ^ WeightInKg.GetHashCode()) * 397) ^ WeightInPounds.GetHashCode();
        }

        /// <summary>Determines whether the specified <see cref="MetricAndImperialWeight" /> instances considered equal.</summary>
        /// <param name="left">The first <see cref="MetricAndImperialWeight" /> to compare.</param>
        /// <param name="right">The second <see cref="MetricAndImperialWeight" /> to compare.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(MetricAndImperialWeight left, MetricAndImperialWeight right)
        {
            // The static object.Equals handles nulls (both null gives true, one null gives false)
            // before calling the instance Equals.
            return Equals(left, right);
        }

        /// <summary>Determines whether the specified <see cref="MetricAndImperialWeight" /> instances are not considered
        /// equal.
        /// </summary>
        /// <param name="left">The first <see cref="MetricAndImperialWeight" /> to compare.</param>
        /// <param name="right">The second <see cref="MetricAndImperialWeight" /> to compare.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(MetricAndImperialWeight left, MetricAndImperialWeight right)
        {
            return !Equals(left, right);
        }
    }
}
