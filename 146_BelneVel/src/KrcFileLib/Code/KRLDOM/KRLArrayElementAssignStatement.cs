/*
 * A statement node that pairs an array-indexer target with the expression assigned to it. Both
 * parts are plain settable references and are not checked.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLArrayElementAssignStatement : KRLStatement
	{
		private KRLArrayIndexerExpression left;
		private KRLExpression right;

#region Constructors for KRLArrayElementAssignStatement

		/// <summary>
		/// Leaves both sides null, so Left and Right must be set before the node is used.
		/// </summary>
		public KRLArrayElementAssignStatement()
		{
		}
		
		public KRLArrayElementAssignStatement(KRLArrayIndexerExpression left, KRLExpression right)
		{
			this.left = left;
			this.right = right;
		}
#endregion
#region Public Properties for KRLArrayElementAssignStatement

		public KRLArrayIndexerExpression Left
		{
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}
		
		public KRLExpression Right
		{
			get
			{
				return right;
			}
			set
			{
				right = value;
			}
		}
#endregion
	}
}
