/*
 * Closes the generic process scope statement over IProcessApplicationStatement; the protected
 * constructor keeps outside code from creating it with new.
 */
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement
{
    public class ProcessScopeStatement : ProcessScopeStatement<IProcessApplicationStatement>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected ProcessScopeStatement()
        {
        }

    }
}
