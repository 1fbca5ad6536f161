/*
 * A statement node that assigns a right-hand expression to a left-hand expression. Both are held
 * as settable references and are not validated.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	public class KRLAssignStatement : KRLStatement
	{
		private KRLExpression left;
		private KRLExpression right;
		#region Constructors for KRLAssignStatement
		/// <summary>
		/// Leaves Left and Right null until they are set.
		/// </summary>
		public KRLAssignStatement()
		{
		}
		
		public KRLAssignStatement(KRLExpression left, KRLExpression right)
		{
			this.left = left;
			this.right = right;
		}
		#endregion
		#region Public Properties for KRLAssignStatement

		public KRLExpression Left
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
