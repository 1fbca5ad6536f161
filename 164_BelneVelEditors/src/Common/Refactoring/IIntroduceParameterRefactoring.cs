using BelneVel.Editors.Krl.Refactoring;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// Turns a local value of a routine into a parameter, adding the argument at each call.
    /// </summary>
    public interface IIntroduceParameterRefactoring : IRefactoring<IKrlContext>
    {
    }
}
