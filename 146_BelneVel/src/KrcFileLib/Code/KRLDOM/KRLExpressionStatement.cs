/*
 * A statement node that wraps a single expression so it can sit in a statement list. The
 * parameterless constructor leaves the expression null until it is set.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLExpressionStatement : KRLStatement
	{
		private KRLExpression expression;
#region Constructors for KRLExpressionStatement

		public KRLExpressionStatement()
		{
		}
		
		public KRLExpressionStatement(KRLExpression expression)
		{
			this.expression = expression;
		}
#endregion
#region Public Properties for KRLExpressionStatement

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
