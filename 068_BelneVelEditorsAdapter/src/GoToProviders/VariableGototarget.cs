/*
 * Builds a KRL go-to target for one declared identifier, at the identifier's line and column in a
 * path chosen by the caller.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    internal sealed class VariableGotoTarget : KrlGotoTarget
    {
        #region Construction

        public VariableGotoTarget(IIdentifierDeclaration variable, string path)
            : base(variable.Identifier.Name, variable.Identifier.Name, variable.Identifier.Module.Model)
        {
            this.Path = path;
            this.Line = variable.Identifier.Line;
            this.Column = variable.Identifier.Column;
            // The highlighted length is the identifier's name length; for example, a seven-letter
            // name gives 7.
            this.Length = variable.Identifier.Name.Length;
        }

        #endregion
    }
}
