using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Renames a variable and its usages in the .src and .dat files.
    /// </summary>
    public interface IVariableRenameRefactoring : IRefactoring<IKrlContext>
    {
    }
}
