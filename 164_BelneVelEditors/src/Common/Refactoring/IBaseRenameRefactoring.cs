using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Renames a base or changes its number in the configuration data and the programs.
    /// </summary>
    public interface IBaseRenameRefactoring : IRefactoring<IKrlContext>
    {
    }
}
