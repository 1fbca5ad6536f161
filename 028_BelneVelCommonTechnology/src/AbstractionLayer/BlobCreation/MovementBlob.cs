using BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    /// <summary>
    /// Blob for one movement fold. Its Statements is the full program list, not just the fold.
    /// </summary>
    public class MovementBlob : BlobBase
    {
        /// <summary>
        /// Additional MetaData of this blob e.g. is this blob representing a spline movement
        /// </summary>
        public MovementMetaData MetaData { get; set; }
        
        /// <summary>
        /// Accept <see cref="IMovementBlobVisitor"/>
        /// </summary>
        public void Accept(IMovementBlobVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Accept <see cref="IGenericMovementBlobVisitor{T}"/>
        /// </summary>
        public T Accept<T>(IGenericMovementBlobVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    public struct MovementMetaData
    {
        public bool IsSplineMovement { get; set; }
    }
}
