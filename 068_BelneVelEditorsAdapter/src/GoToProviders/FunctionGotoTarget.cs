/*
 * Makes a KRL function a GO TO target titled by its name, pointing at its identifier in the
 * module's source file.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.GoToProviders
{
    sealed class FunctionGotoTarget : KrlGotoTarget
    {
        public FunctionGotoTarget(IKrlFunction function)
            : base(function.Name, function.Name, function.Module.Model)
        {
            Path = function.Module.SourcePath;
            Line = function.Id.Line;
            Column = function.Id.Column;
            Length = function.Id.Name.Length;
        }
    }
}
