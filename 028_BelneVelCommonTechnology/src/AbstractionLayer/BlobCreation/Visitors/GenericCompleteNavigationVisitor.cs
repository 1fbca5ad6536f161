/*
 * Visits a spline block through blob.Accept with the wrapped visitor, then every movement in
 * order. Each result overwrites the previous one, so the value returned is the last movement's
 * result, or the block's own result when there are no movements.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors
{
	public class GenericCompleteNavigationVisitor<T> : GenericNavigationVisitorBase<T>,
		IGenericSplineBlobVisitor<T>
	{
		public GenericCompleteNavigationVisitor(IGenericSplineBlobVisitor<T> logicVisitor) : base(logicVisitor)
		{
		}

		public T Visit(SplineBlockBlob blob)
		{
			var result = blob.Accept(LogicVisitor);

			foreach (var movementBlob in blob.Movements)
			{
				result = Visit(movementBlob);
			}

			return result;
		}
	}
}
