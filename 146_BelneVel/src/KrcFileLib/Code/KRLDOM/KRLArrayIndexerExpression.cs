/*
 * An expression node for indexing into a target expression. It holds the target and a collection
 * of index expressions built from the array passed in.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLArrayIndexerExpression : KRLExpression
	{
		private KRLExpressionCollection indices;

		private KRLExpression targetObject;
#region Constructors for KRLArrayIndexerExpression

		public KRLArrayIndexerExpression(KRLExpression targetObject, KRLExpression[] indices)
		{
			this.targetObject = targetObject;
			// The index array is wrapped in a new collection rather than stored directly.
			this.indices = new KRLExpressionCollection(indices);
		}
#endregion

#region Public Properties for KRLArrayIndexerExpression

		public KRLExpressionCollection Indices
		{
			get
			{
				// Lazily creates an empty collection when the field is null, so this getter never
				// returns null.
				if(indices == null)
				{
					indices = new KRLExpressionCollection();
				}
				return this.indices;
			}
		}
		
		public KRLExpression TargetObject
		{
			get
			{
				return targetObject;
			}
			set
			{
				targetObject = value;
			}
		}
#endregion

	}
}
