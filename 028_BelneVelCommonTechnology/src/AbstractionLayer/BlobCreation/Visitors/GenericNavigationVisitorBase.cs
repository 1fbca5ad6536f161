/*
 * Shared base of the generic navigation visitors: it stores the logic visitor and forwards
 * movement blobs to it. Its public Visit(MovementBlob) fulfils that interface member for
 * subclasses that declare IGenericSplineBlobVisitor.
 */
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors
{
	public abstract class GenericNavigationVisitorBase<T>
	{
		private readonly IGenericSplineBlobVisitor<T> logicVisitor;

		protected GenericNavigationVisitorBase(IGenericSplineBlobVisitor<T> logicVisitor)
		{
			this.logicVisitor = logicVisitor;
		}

		protected IGenericSplineBlobVisitor<T> LogicVisitor => logicVisitor;

		public T Visit(MovementBlob blob)
		{
			return LogicVisitor.Visit(blob);
		}
	}
}
