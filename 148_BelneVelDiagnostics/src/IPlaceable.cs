/*
 * Exposes the position and the integer width and height of a placed item.
 */
using System;

namespace BelneVel.Diagnostics
{
    [CLSCompliant(false)]
    public interface IPlaceable
    {
        int Height { get; }
        PointViewModel Position { get; }
        int Width { get; }
    }
}
