/*
 * A loop statement node built from an init statement, a test expression, an increment statement
 * and a body collection. The three loop parts are settable and may be null. Each constructor
 * creates the body collection, which is exposed only for filling.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	public class KRLIterationStatement : KRLStatement
	{
		private KRLStatement incrementStatement;
		private KRLStatement initStatement;
		
		private KRLStatementCollection statements;
		
		private KRLExpression testExpression;
		#region Constructors for KRLIterationStatement

		/// <summary>
		/// Only the body collection is created; init, test and increment stay null until they are
		/// set.
		/// </summary>
		public KRLIterationStatement()
		{
			statements = new KRLStatementCollection();
		}
		
		public KRLIterationStatement(KRLStatement initStatement, KRLExpression testExpression, KRLStatement incrementStatement, params KRLStatement[] statements)
		{
			this.initStatement = initStatement;
			this.testExpression = testExpression;
			this.incrementStatement = incrementStatement;
			// The body array is wrapped in a new collection rather than stored directly.
			this.statements = new KRLStatementCollection(statements);
		}
#endregion
		#region Public Properties for KRLIterationStatement

		public KRLStatement IncrementStatement
		{
			get
			{
				return incrementStatement;
			}
			set
			{
				incrementStatement = value;
			}
		}
		
		public KRLStatement InitStatement
		{
			get
			{
				return initStatement;
			}
			set
			{
				initStatement = value;
			}
		}
		
		public KRLStatementCollection Statements
		{
			get
			{
				return statements;
			}
		}
		
		public KRLExpression TestExpression
		{
			get
			{
				return testExpression;
			}
			set
			{
				testExpression = value;
			}
		}
#endregion
	}
}
