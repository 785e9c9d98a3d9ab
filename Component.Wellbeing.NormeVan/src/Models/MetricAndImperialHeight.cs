using System;
using Component.Wellbeing.NormeVan.Helper;

namespace Component.Wellbeing.NormeVan.Models
{
    /// <summary>
    /// Class MetricAndImperialHeight.
    /// Implements the <see cref="T:System.IEquatable{Component.Wellbeing.NormeVan.Models.MetricAndImperialHeight}" />
    /// </summary>
    /// <seealso cref="T:System.IEquatable{Component.Wellbeing.NormeVan.Models.MetricAndImperialHeight}" />
    public sealed class MetricAndImperialHeight : IEquatable<MetricAndImperialHeight>
    {
        /// <summary>Gets the height measured in cm.</summary>
        /// <value>The height in cm.</value>
        public double HeightInCm { get; }

        /// <summary>Gets the height measured in inches.</summary>
        /// <value>The height in inches.</value>
        public double HeightInInches { get; }

        /// <summary>Initializes a new instance of the <see cref="MetricAndImperialHeight" /> class.</summary>
        /// <param name="preferredUnit">The preferred unit.</param>
        /// <param name="heightInCm">The height in cm.</param>
        /// <param name="heightInInches">The height in inches.</param>
        public MetricAndImperialHeight(MeasurementUnit preferredUnit, double heightInCm, double heightInInches)
        {
            // Both measurements are stored as passed; nothing here converts one from the other or
            // checks that they agree.
            PreferredUnit = preferredUnit;
            HeightInCm = heightInCm;
            HeightInInches = heightInInches;
        }

        /// <summary>Gets the preferred unit for height.</summary>
        /// <value>The preferred unit of the height.</value>
        public MeasurementUnit PreferredUnit { get; }

        /// <summary>Indicates whether the current object is equal to another object of the same type.</summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other">other</paramref> parameter; otherwise, false.</returns>
        public bool Equals(MetricAndImperialHeight other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A different preferred unit makes the values unequal even when both measurements
            // match.
            if (PreferredUnit == other.PreferredUnit)
            {
                // Exact comparison with no tolerance, so 170.0 and 170.0000001 differ; unlike ==,
                // double.Equals treats NaN as equal to NaN.
                if (HeightInCm.Equals(other.HeightInCm))
                {
                    return HeightInInches.Equals(other.HeightInInches);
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

            // Requires an exact type match; the class is sealed, so the cast below cannot fail
            // once this passes.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MetricAndImperialHeight)obj);
        }

        /// <summary>Return the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Hashes the same three fields Equals compares, so equal instances hash alike;
            // multiplying by 397 spreads each field, and overflow wraps in an unchecked context.
            return ((((int)PreferredUnit * 397) ^ HeightInCm.GetHashCode()) * 397) ^ HeightInInches.GetHashCode();
        }

        /// <summary>Determines whether the specified <see cref="MetricAndImperialHeight" /> instances considered equal.</summary>
        /// <param name="left">The first <see cref="MetricAndImperialHeight" /> to compare.</param>
        /// <param name="right">The second <see cref="MetricAndImperialHeight" /> to compare.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(MetricAndImperialHeight left, MetricAndImperialHeight right)
        {
            // The static object.Equals returns true for two nulls and false for one null before
            // calling the instance Equals; writing left == right here would recurse.
            return Equals(left, right);
        }

        /// <summary>Determines whether the specified <see cref="MetricAndImperialHeight" /> instances are not considered
        /// equal.
        /// </summary>
        /// <param name="left">The first <see cref="MetricAndImperialHeight" /> to compare.</param>
        /// <param name="right">The second <see cref="MetricAndImperialHeight" /> to compare.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(MetricAndImperialHeight left, MetricAndImperialHeight right)
        {
            return !Equals(left, right);
        }
    }
}
