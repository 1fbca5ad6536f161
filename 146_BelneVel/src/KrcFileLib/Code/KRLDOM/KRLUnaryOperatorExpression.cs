/*
 * An expression node that applies a unary operator type to a single operand expression. Both are
 * stored through settable properties with no validation.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	public class KRLUnaryOperatorExpression : KRLExpression
	{
		private KRLCodeUnaryOperatorType op;
		private KRLExpression right;

#region Constructors for KRLUnaryOperatorExpression

		public KRLUnaryOperatorExpression(KRLCodeUnaryOperatorType op, KRLExpression right)
		{
			Right = right;
			Operator = op;
		}
#endregion

#region Public Properties for KRLUnaryOperatorExpression

		public KRLCodeUnaryOperatorType Operator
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
