/*
 * T is covariant, so a visitor returning string also serves where a visitor returning object is
 * expected.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces
{
	public interface IGenericMovementBlobVisitor<out T>
	{
		T Visit(MovementBlob blob);
	}
}
