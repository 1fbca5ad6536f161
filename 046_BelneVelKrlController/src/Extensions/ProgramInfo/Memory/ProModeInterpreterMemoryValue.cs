/*
 * Exposes a read-only variable that reports the program mode of one interpreter type fixed at
 * construction, whoever the requester is. Every read calls the owner's GetProMode, so nothing is
 * cached here. RaiseChanged only fires the Changed event.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProModeInterpreterMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly InterpreterType interpreterType;
        private readonly ProgramInfoUpdater owner;

        #endregion Fields

        #region Constructors

        public ProModeInterpreterMemoryValue(
            IMemoryScope scope,
            IVariableDeclaration variableDeclaration,
            string name,
            ProgramInfoUpdater owner,
            InterpreterType interpreterType)
            : base(scope, variableDeclaration, name)
        {
            this.owner = owner;
            this.interpreterType = interpreterType;
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            // The requester is ignored here. Unlike ProModeMemoryValue, the interpreter type never
            // depends on the caller.
            return this.owner.GetProMode(this.interpreterType);
        }

        public void RaiseChanged()
        {
            this.OnChanged();
        }

        protected override void OnDispose()
        {
        }

        #endregion Methods
    }
}
