namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    using System.Drawing;

    /// <summary>
    /// Provides some extension methods for the point struct.
    /// </summary>
    public static class PointExtensions
    {
        /// <summary>
        /// Returns an point with unsigned integer values.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>Point consist of unsigned integers.</returns>
        public static Point GetUnsignedPoint(this Point point)
        {
            int newY = point.Y;
            int newX = point.X;
            // Values in short range below zero are mapped onto the unsigned 16-bit range. For
            // example, -1 becomes 32767 + 32766 = 65533. Values below short.MinValue pass through
            // unchanged.
            if (newX < 0 && newX >= short.MinValue)
            {
                newX = short.MaxValue + (short.MaxValue + point.X);
            }

            if (newY < 0 && newY >= short.MinValue)
            {
                newY = short.MaxValue + (short.MaxValue + point.Y);
            }

            var retPoint = new Point(newX, newY);
            return retPoint;
        }

        /// <summary>
        /// Adds the new point to the current point and returns it.
        /// </summary>
        /// <param name="point">The current point.</param>
        /// <param name="addedPoint">The added point.</param>
        /// <returns>Point with updated values.</returns>
        public static PointF AddPoint(this PointF point, PointF addedPoint)
        {
            return new PointF(point.X + addedPoint.X, point.Y + addedPoint.Y);
        }

        /// <summary>
        /// Adds the new point to the current point and returns it.
        /// </summary>
        /// <param name="point">The current point.</param>
        /// <param name="addedPoint">The added point.</param>
        /// <returns>Point with updated values.</returns>
        public static Point AddPoint(this Point point, Point addedPoint)
        {
            return new Point(point.X + addedPoint.X, point.Y + addedPoint.Y);
        }

        /// <summary>
        /// Substracts the new point from the current point and returns it.
        /// </summary>
        /// <param name="point">The current point.</param>
        /// <param name="minusPoint">The minus point.</param>
        /// <returns>Point with updated values.</returns>
        public static PointF MinusPoint(this PointF point, PointF minusPoint)
        {
            return new PointF(point.X - minusPoint.X, point.Y - minusPoint.Y);
        }

        /// <summary>
        /// Substracts the new point from the current point and returns it.
        /// </summary>
        /// <param name="point">The current point.</param>
        /// <param name="minusPoint">The minus point.</param>
        /// <returns>Point with updated values.</returns>
        public static Point MinusPoint(this Point point, Point minusPoint)
        {
            return new Point(point.X - minusPoint.X, point.Y - minusPoint.Y);
        }
    }
}
