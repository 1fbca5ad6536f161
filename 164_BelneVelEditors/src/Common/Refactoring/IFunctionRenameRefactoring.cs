using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Renames a routine and its calls.
    /// </summary>
    public interface IFunctionRenameRefactoring : IRefactoring<IKrlContext>
    {
    }
}
