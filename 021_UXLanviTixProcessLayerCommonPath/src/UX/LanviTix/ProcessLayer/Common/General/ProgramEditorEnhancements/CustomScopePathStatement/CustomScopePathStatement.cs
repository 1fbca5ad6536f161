/*
 * Abstract base for custom path scope statements, adding a TeachPath method that each concrete
 * subclass must implement.
 */
using LanviTix.ProgrammingCore;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.CustomScopePathStatement
{
    public abstract class CustomScopePathStatement: EnhancedCustomScopeStatement.EnhancedCustomScopeStatement, ICustomPathScopeStatement
    {
        public abstract void TeachPath();

        protected CustomScopePathStatement()
        { }
    }
}
