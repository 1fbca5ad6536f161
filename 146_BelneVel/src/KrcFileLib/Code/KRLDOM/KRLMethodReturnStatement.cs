/*
 * A return statement node carrying the returned expression, set in the constructor and replaceable
 * afterwards. It has no parameterless constructor.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLMethodReturnStatement : KRLStatement
	{
		private KRLExpression expression;
#region Constructors for KRLMethodReturnStatement

		public KRLMethodReturnStatement(KRLExpression expression)
		{
			Expression = expression;
		}
#endregion

#region Public Properties for KRLMethodReturnStatement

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
