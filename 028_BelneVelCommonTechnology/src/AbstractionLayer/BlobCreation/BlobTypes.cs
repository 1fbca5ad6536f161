/*
 * Names the three kinds of blob: spline movement, default movement and spline block.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    public enum BlobTypes
    {
        SplineMovement,
        DefaultMovement,
        SplineBlock
    }
}
