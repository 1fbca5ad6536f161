/*
 * Exposes a read-only state variable that always reports the main interpreter's program state from
 * the owner. It ignores the requester and computes the value on each read.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProState1MemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly ProgramInfoUpdater owner;

        #endregion Fields

        #region Constructors

        public ProState1MemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration, string name, ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.owner = owner;
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            // This is fixed to MainInterpreter, and the factory raises Changed on this instance
            // only when the main interpreter's state changes.
            return this.owner.GetProState(InterpreterType.MainInterpreter);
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
