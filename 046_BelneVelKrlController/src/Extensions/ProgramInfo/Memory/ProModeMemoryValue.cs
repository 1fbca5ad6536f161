/*
 * Exposes a read-only program-mode variable whose answer depends on who asks. Each read maps the
 * requester to an interpreter type through the owner and returns that interpreter's mode from
 * GetProMode. Nothing is stored, so RaiseChanged only fires the Changed event.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProModeMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly ProgramInfoUpdater owner;

        #endregion Fields

        #region Constructors

        public ProModeMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration, string name, ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.owner = owner;
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            // The type is resolved again on every read, so the same variable can give different
            // values to different requesters.
            var interpreterType = this.owner.GetCallDependentInterpreterType(requester);
            return this.owner.GetProMode(interpreterType);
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
