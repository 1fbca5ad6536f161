/*
 * A visitor for movement blobs that returns nothing and acts only through side effects.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces
{
	public interface IMovementBlobVisitor
	{
		void Visit(MovementBlob blob);
	}
}
