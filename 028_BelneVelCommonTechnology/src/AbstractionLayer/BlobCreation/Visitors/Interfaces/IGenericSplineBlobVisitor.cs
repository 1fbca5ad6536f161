/*
 * Adds spline block visiting to the movement visitor and keeps the covariant result type.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces
{
	public interface IGenericSplineBlobVisitor<out T> : IGenericMovementBlobVisitor<T>
	{
		T Visit(SplineBlockBlob blob);
	}
}
