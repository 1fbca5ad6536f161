using LanviTix.ProgrammingCore;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.CustomScopePathStatement
{
    /// <summary>
    /// A custom scope statement that holds a path and teaches it itself.
    /// </summary>
    public interface ICustomPathScopeStatement : ILanviTixScopeStatement
    {
        /// <summary>
        /// Teaches the statement from the currently selected path.
        /// </summary>
        void TeachPath();
    }
}
