/*
 * A case branch node that holds the constant expressions selecting it and the statements it runs.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLCaseStatement : KRLStatement
	{
		private KRLExpressionCollection caseConstants = new KRLExpressionCollection();
		
		private KRLStatementCollection statements = new KRLStatementCollection();
#region Constructors for KRLCaseStatement

		/// <summary>
		/// Starts with an empty statement collection and chains to the two-argument constructor,
		/// which wraps the constants in a new expression collection.
		/// </summary>
		public KRLCaseStatement(params KRLPrimitiveExpression[] caseConstants) : this(new KRLStatementCollection(), caseConstants)
		{
		}
		
		public KRLCaseStatement(KRLStatementCollection statements, params KRLPrimitiveExpression[] caseConstants)
		{
			// The passed collection is stored by reference and replaces the field initializer's
			// collection, so a null argument leaves Statements null.
			this.statements = statements;
			this.caseConstants = new KRLExpressionCollection(caseConstants);
		}
#endregion

#region Public Properties for KRLCaseStatement

		public KRLExpressionCollection CaseConstants
		{
			get
			{
				return caseConstants;
			}
		}
		
		public KRLStatementCollection Statements
		{
			get
			{
				return statements;
			}
		}
#endregion
	}
}
