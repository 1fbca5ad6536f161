/*
 * Refactoring on a KRL context with an extra method that produces rename info from a tool name
 * preset given as an array initialization.
 */
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Common.Refactoring
{
    public partial interface IToolRenameRefactoring : IRefactoring<IKrlContext>
    {
        RenameInfo GetUserRenameInfo(IKrlArrayInitialization toolNamePreset);
    }
}
