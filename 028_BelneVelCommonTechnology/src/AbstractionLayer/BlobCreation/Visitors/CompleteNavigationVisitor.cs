/*
 * Walks a spline block and all its movements, handing each blob to a wrapped visitor that holds
 * the actual logic. The block itself is visited before its movements, in list order, and there is
 * no way to stop early.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors
{
	public class CompleteNavigationVisitor : ISplineBlobVisitor
	{
		private readonly ISplineBlobVisitor logicVisitor;

		public CompleteNavigationVisitor(ISplineBlobVisitor logicVisitor)
		{
			this.logicVisitor = logicVisitor;
		}

		public void Visit(MovementBlob blob)
		{
			logicVisitor.Visit(blob);
		}

		public void Visit(SplineBlockBlob blob)
		{
			logicVisitor.Visit(blob);

			foreach (var movementBlob in blob.Movements)
			{
				Visit(movementBlob);
			}
		}
	}
}
