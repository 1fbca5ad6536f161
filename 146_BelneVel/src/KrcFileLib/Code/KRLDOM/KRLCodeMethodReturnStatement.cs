/*
 * A return statement node that may carry a returned expression; the parameterless constructor
 * leaves the expression null.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	
	public class KRLCodeMethodReturnStatement : KRLStatement
	{
		private KRLExpression expression;

#region Constructors for KRLCodeMethodReturnStatement

		public KRLCodeMethodReturnStatement()
		{
		}
		
		public KRLCodeMethodReturnStatement(KRLExpression expression)
		{
			this.expression = expression;
		}
#endregion

#region Public Properties for KRLCodeMethodReturnStatement

		public KRLExpression Expression
		{
			get
			{
				return expression;
			}
			set
			{
				expression = value;
			}
		}
#endregion
	}
}
