/*
 * An expression node that combines two operand expressions with a binary operator type. The
 * constructor stores each part through its property setter, and all three stay settable
 * afterwards.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	public class KRLBinaryOperatorExpression : KRLExpression
	{
		private KRLExpression left;
		private KRLCodeBinaryOperatorType op;
		private KRLExpression right;

#region Constructors for KRLBinaryOperatorExpression

		/// <summary>
		/// The order of assignment has no effect, because each setter only stores its value.
		/// </summary>
		public KRLBinaryOperatorExpression(KRLExpression left, KRLCodeBinaryOperatorType op, KRLExpression right)
		{
			Right = right;
			Operator = op;
			Left = left;
		}
#endregion

#region Public Properties for KRLBinaryOperatorExpression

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
		
		public KRLCodeBinaryOperatorType Operator
		{
			get
			{
				return op;
			}
			set
			{
				op = value;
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
