/*
 * A conditional statement node with a condition expression and separate statement collections for
 * the true and false branches. Every constructor creates both branch collections. Since they have
 * no setters, the collections are only filled, never replaced, while the condition can be swapped
 * through its setter.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;
	
	public class KRLConditionStatement : KRLStatement
	{
		private KRLExpression condition;

		private KRLStatementCollection falseStatements;
		
		private KRLStatementCollection trueStatements;
#region Constructors for KRLConditionStatement

		/// <summary>
		/// The condition stays null until it is set.
		/// </summary>
		public KRLConditionStatement()
		{
			trueStatements = new KRLStatementCollection();
			falseStatements = new KRLStatementCollection();
		}
		
		/// <summary>
		/// Only the true branch is filled from the arguments; the false branch starts as an empty
		/// collection.
		/// </summary>
		public KRLConditionStatement(KRLExpression condition, params KRLStatement[] trueStatements)
		{
			this.condition = condition;
			this.trueStatements = new KRLStatementCollection(trueStatements);
			falseStatements = new KRLStatementCollection();
		}
		
		public KRLConditionStatement(KRLExpression condition, KRLStatement[] trueStatements, KRLStatement[] falseStatements)
		{
			this.condition = condition;
			this.trueStatements = new KRLStatementCollection(trueStatements);
			this.falseStatements = new KRLStatementCollection(falseStatements);
		}
#endregion
#region Public Properties for KRLConditionStatement

		public KRLExpression Condition
		{
			get
			{
				return condition;
			}
			set
			{
				condition = value;
			}
		}
		
		public KRLStatementCollection FalseStatements
		{
			get
			{
				return falseStatements;
			}
		}
		
		public KRLStatementCollection TrueStatements
		{
			get
			{
				return trueStatements;
			}
		}
#endregion
	}
}
