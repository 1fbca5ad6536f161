using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaProcessPathStatement;

namespace UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements.LandaliaSeamPath
{
    /// <summary>
    /// The seam path inside an arc-weld scope: a process path whose generated motions become the
    /// weld's arc-on, arc-switch and arc-off points.
    /// </summary>
    public interface ILandaliaSeamPathStatement : ILandaliaProcessPathStatement
    {
    }
}
