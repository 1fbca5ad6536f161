/*
 * Defines the arc-weld scope statement: a path process scope whose inner path statement type is
 * the seam path statement, with its own icon path and description name.
 */
using LanviTix.ProgrammingCore;
using LanviTix.Utils.Utilities;

using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.LandaliaSeamPath;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathProcessScopeStatement;

namespace UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements
{
    public class ArcWeldStatement : PathProcessScopeStatement<LandaliaSeamPathStatement>, ICustomIcon
    {
        public string IconName => PathHelper.GetIconPathAbsolute(this.GetType(), "ArcWelding/sArcWeld.svg");

        protected override string StatementNameForDescription => "ArcWeld";
    }
}
