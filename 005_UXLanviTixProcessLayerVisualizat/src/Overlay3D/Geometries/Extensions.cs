/*
 * Estimates how many world units one screen pixel spans at path points, using the active window's
 * projected pixel size. The out overload measures the first and last points, after the optional
 * world transform, and turns them into a start value plus a per-index step for linear
 * interpolation. The other overloads measure a single point: either the middle one or a given one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries
{
    public static class Extensions
    {
        /// <summary>
        /// Any null or empty input, or any null element, gives zero for both the start and the
        /// step.
        /// </summary>
        public static void GetPixelScale(this IApplication application, IList<IPosition> points, Matrix? transformationToWorld,  out double pixelScaleStart, out double scaleDelta, bool forLine)
        {
            if (points == null || points.Count == 0 || application == null || points.Any(position => position == null)) {
                pixelScaleStart = 0;
                scaleDelta = 0;
                return;
            }

            int lastIndex, lastLineIndex;
            double scaleStart, scaleEnd;

            GetScale(application, points, transformationToWorld,out lastIndex, out lastLineIndex, out scaleStart, out scaleEnd);

            CalculateScale(out pixelScaleStart, out scaleDelta, lastLineIndex, scaleEnd, scaleStart, lastIndex, forLine);
        }

        public static double GetPixelScale(this IApplication application, IList<IPosition> points, int size, Matrix? transformationToworld) {
            if (points == null || points.Count == 0 || application == null)
            {
                return 0;
            }

            // The middle is index Count / 2, so both 5 points and 4 points use index 2. Unlike the
            // out overload, this one does not check for null elements.
            var middlePosition = points[points.Count / 2].Position;
            middlePosition = transformationToworld != null ? transformationToworld.Value * middlePosition : middlePosition;
            return size * application.ActiveWindow.GetProjectedPointPixelSize(middlePosition.GetP());
        }

        public static double GetPixelScale(this IApplication application, IPosition position)
        {
            if (position == null || application == null)
            {
                return 0;
            }

            // No world transform is applied here.
            return application.ActiveWindow.GetProjectedPointPixelSize(position.Position.GetP());
        }

        #region Private Methods

        /// <summary>
        /// Interpolates across lastIndex steps, or for lines across lastLineIndex, so lines reach
        /// the end scale one point earlier. For example, 5 points with start 0.02 and end 0.06 give
        /// a line step of 0.04/3 ≈ 0.0133, otherwise 0.01. With a zero index count, the start takes
        /// the smaller of the two scales and the step is 0.
        /// </summary>
        private static void CalculateScale(out double pixelScaleStart, out double scaleDelta, int lastLineIndex, double scaleEnd, double scaleStart, int lastIndex, bool forLine)
        {
            if (forLine)
            {
                pixelScaleStart = lastLineIndex <= 0 ? Math.Min(scaleEnd, scaleStart) : scaleStart;
                scaleDelta = lastLineIndex <= 0 ? 0 : (scaleEnd - scaleStart) / lastLineIndex;
                // The line start is floored at 0.01 after the step is computed, so the step is
                // unchanged.
                pixelScaleStart = pixelScaleStart > 0.01 ? pixelScaleStart : 0.01;
            }
            else
            {
                pixelScaleStart = lastIndex <= 0 ? Math.Min(scaleEnd, scaleStart) : scaleStart;
                scaleDelta = lastIndex <= 0 ? 0 : (scaleEnd - scaleStart) / lastIndex;
            }
        }

        private static void GetScale(IApplication application, IList<IPosition> points, Matrix? transformationToWorld, out int lastIndex, out int lastLineIndex, out double scaleStart, out double scaleEnd)
        {
            lastIndex = points.Count - 1;
            // One point gives 0 for both values; two points give lastIndex 1 and lastLineIndex 0.
            lastLineIndex = points.Count > 1 ? lastIndex - 1 : lastIndex;

            var point = transformationToWorld != null ? transformationToWorld.Value * points[0].Position : points[0].Position;
            var lastPoint = transformationToWorld != null ? transformationToWorld.Value * points[lastIndex].Position : points[lastIndex].Position;

            var position = point.GetP();
            var lastPosition = lastPoint.GetP();

            scaleStart = application.ActiveWindow.GetProjectedPointPixelSize(position);
            scaleEnd = application.ActiveWindow.GetProjectedPointPixelSize(lastPosition);
        }

        #endregion
    }
}
