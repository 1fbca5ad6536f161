using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Turns a program routine into a function returning a value.
    /// </summary>
    public interface IConvertToFunctionRefactoring : IRefactoring<IKrlContext>
    {
    }
}
