/*
 * Compares positions by their translation part within a threshold and walks ordered position
 * lists. When a start/next pair is equal within the threshold, GetValidDistanceRange moves next
 * forward to a later entry that differs from start. It then moves start back to the nearest
 * earlier entry that differs from the new next. NextValidPositionOfIndex returns the entry after
 * an index, or null.
 */
using System;
using Create3D = TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    /// <summary>
    /// Extension methods working on <see cref="Create3D.IPosition"/>
    /// </summary>
    public static class PositionExtensions
    {
        /// <summary>
        /// Checks if a given <see cref="Create3D.IPosition"/> equals another one by the given threshold
        /// </summary>
        public static bool EqualsThreshold(this Create3D.IPosition position, Create3D.IPosition comparePosition, Double threshold)
        {
            // A null comparePosition is unequal even when position is null too.
            if (comparePosition == null)
            {
                return false;
            }
            // Only GetP() of each matrix is compared, so orientation differences are ignored, and
            // a null position is compared as new Vector3().
            return comparePosition.Position.GetP().EqualsThreshold((position == null ? new Create3D.Vector3() : position.Position.GetP()), threshold);
        }

        /// <summary>
        /// Checks if a given <see cref="Create3D.IPosition"/> equals another one by the smallest diffenert possible (double)
        /// </summary>
        public static bool EqualsThreshold(this Create3D.IPosition position, Create3D.IPosition comparePosition)
        {
            // Double.Epsilon is the smallest positive double, so only practically identical
            // translations count as equal.
            return position.EqualsThreshold(comparePosition, Double.Epsilon);
        }

        public static void GetValidDistanceRange(this System.Collections.Generic.IList<Create3D.IPosition> positions,
            ref Create3D.IPosition startPosition, ref Create3D.IPosition nextPosition, double threshold)
        {
            if (positions == null)
                throw new System.ArgumentException("Null is not an accepted parameter value", nameof(positions));
            // When start and next are already apart, both refs are left unchanged.
            if (startPosition.EqualsThreshold(nextPosition, threshold)) //find the next non equal position
            {
                // If no later entry differs from start, nextPosition keeps its value. IndexOf
                // returns -1 when next is not in the list, so the scan then starts at 0.
                for (int i = positions.IndexOf(nextPosition) + 1; i < positions.Count; ++i)
                {
                    if (!startPosition.EqualsThreshold(positions[i], threshold))
                    {
                        nextPosition = positions[i];
                        break;
                    }
                }

                //find the last non-equal position
                for (int i = positions.IndexOf(nextPosition); i > 0; --i)
                {
                    if (!nextPosition.EqualsThreshold(positions[i - 1], threshold))
                    {
                        startPosition = positions[i - 1];
                        break;
                    }
                }
            }
        }

        public static Create3D.IPosition NextValidPositionOfIndex(this System.Collections.Generic.IList<Create3D.IPosition> points, int index)
        {
            if (points == null)
                throw new System.ArgumentException("Null is not an accepted parameter value", nameof(points));
            // Example: with Count 3, index 1 returns points[2], while index 2 or -1 returns null.
            if (points.Count > index + 1 && index >= 0)
                return points[index + 1];
            return null;
        }
    }
}
