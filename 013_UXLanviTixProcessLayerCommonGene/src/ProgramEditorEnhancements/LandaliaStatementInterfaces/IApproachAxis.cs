/*
 * Exposes a read-only ToolDirection named ApproachAxis for the statements that implement it.
 */
using UX.LanviTix.ProcessLayer.Shared.Enums;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces
{
    public interface IApproachAxis
    {
        ToolDirection ApproachAxis { get; }
    }
}
