/*
 * A switch statement node with a selection expression, a collection of case statements and a
 * collection of default statements. The parameterless constructor creates both collections empty.
 * The full constructor stores the given collections by reference, so a null argument leaves that
 * collection null, and later changes to the caller's collection show here.
 */
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	
	public class KRLSwitchStatement : KRLStatement
	{
		private KRLStatementCollection caseStatements;
		
		private KRLStatementCollection defaultStatements;
		
		private KRLExpression selection;
		#region Constructors for KRLSwitchStatement
		public KRLSwitchStatement()
		{
			defaultStatements = new KRLStatementCollection();
			caseStatements = new KRLStatementCollection();
		}
		
		public KRLSwitchStatement(KRLExpression selection, KRLStatementCollection caseStatements, KRLStatementCollection defaultStatements)
		{
			this.selection = selection;
			this.defaultStatements = defaultStatements;
			this.caseStatements = caseStatements;
		}
		#endregion

		#region Public Properties for KRLSwitchStatement
		public KRLStatementCollection CaseStatements
		{
			get
			{
				return caseStatements;
			}
		}
		
		public KRLStatementCollection DefaultStatements
		{
			get
			{
				return defaultStatements;
			}
		}
		
		public KRLExpression Selection
		{
			get
			{
				return selection;
			}
			set
			{
				selection = value;
			}
		}
#endregion
	}
}
