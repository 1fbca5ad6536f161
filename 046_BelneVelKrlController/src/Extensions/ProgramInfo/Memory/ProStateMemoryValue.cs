/*
 * Exposes a read-only program-state variable resolved per requester. Every read maps the requester
 * to an interpreter type through the owner and returns that interpreter's state from GetProState.
 * Nothing is cached, so RaiseChanged only fires the Changed event, which the factory does on every
 * state change.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProStateMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly ProgramInfoUpdater owner;

        #endregion Fields

        #region Constructors

        public ProStateMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration, string name, ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.owner = owner;
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            var interpreterType = this.owner.GetCallDependentInterpreterType(requester);
            return this.owner.GetProState(interpreterType);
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
