/*
 * A process-path variant of LandaliaPathStatement that reports "ProcessPath" as its description
 * name and reacts to changes in its child statement list.
 */
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement
{
    public class LandaliaProcessPathStatement : LandaliaPathStatement.LandaliaPathStatement, ILandaliaProcessPathStatement
    {
        public LandaliaProcessPathStatement()
        {
        }

        protected override string StatementNameForDescription
        {
            get { return "ProcessPath"; }
        }

        public override void SetStatement(TelveVo.Create3D.IStatement statement)
        {
            base.SetStatement(statement);
            // Unsubscribing first keeps repeated SetStatement calls from attaching
            // HandleStatementListChange more than once.
            StatementListChanged -= HandleStatementListChange;
            StatementListChanged += HandleStatementListChange;
        }
    }
}
