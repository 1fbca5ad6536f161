/*
 * Visits a spline block and then its movements through a wrapped logic visitor, stopping as soon
 * as a result meets the cancel condition. The value returned is the last result produced.
 */
using System;
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors
{
	public class GenericAbortableNavigationVisitor<T> : GenericNavigationVisitorBase<T>,
		IGenericSplineBlobVisitor<T>
	{
		private readonly Func<T, bool> cancelCondition;

		public GenericAbortableNavigationVisitor(IGenericSplineBlobVisitor<T> logicVisitor,
			Func<T, bool> cancelCondition) :
			base(logicVisitor)
		{
			this.cancelCondition = cancelCondition;
		}

		public T Visit(SplineBlockBlob blob)
		{
			var result = LogicVisitor.Visit(blob);

			if (!cancelCondition.Invoke(result))
			{
				result = VisitChildren(blob, result);
			}

			return result;
		}

		/// <summary>
		/// For example, with cancel r =&gt; r and movement results false, true, false, the method
		/// returns true after the second movement and never visits the third. An empty Movements
		/// list leaves the block's own result.
		/// </summary>
		private T VisitChildren(SplineBlockBlob blob, T result)
		{
			foreach (var movementBlob in blob.Movements)
			{
				result = Visit(movementBlob);

				if (cancelCondition.Invoke(result))
				{
					break;
				}
			}

			return result;
		}
	}
}
