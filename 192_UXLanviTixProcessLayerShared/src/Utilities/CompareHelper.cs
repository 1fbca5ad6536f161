using System;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Utilities
{
    /// <summary>
    /// Helper class for comparing objects.
    /// </summary>
    public static class CompareHelper
    {
        /// <summary>
        /// Compares the position data of the position as well as position property "velocity" and "approximation".
        /// </summary>
        public static bool ComparePositionData(IPosition position, IPosition otherPosition)
        {
            // The default threshold is 0.001, applied to positions and to both properties.
            return ComparePositionData(position, otherPosition, 0.001);
        }

        /// <summary>
        /// Same as ComparePositionData but with a given threshold.
        /// </summary>
        public static bool ComparePositionData(IPosition position, IPosition otherPosition, double threshold)
        {
            if (position == null && otherPosition == null)
            {
                return true;
            }

            if (position == null || otherPosition == null)
            {
                return false;
            }

            var propertyNames = new[] { "Velocity", SnapperPropertyNames.APPROXIMATION };

            foreach (var propertyName in propertyNames)
            {
                // Both inputs must be ISnapperPosition or the cast throws. A property missing on
                // either side is skipped rather than treated as a difference.
                var property = ((ISnapperPosition)position).GetProperty(propertyName);
                var otherProperty = ((ISnapperPosition)otherPosition).GetProperty(propertyName);
                if (property != null && otherProperty != null && Math.Abs((double)property.Value - (double)otherProperty.Value) > threshold)
                {
                    return false;
                }
            }

            return position.Position.EqualsThreshold(otherPosition.Position, threshold);
        }
    }
}
