/*
 * Exposes a read-only state variable whose value is the owner's combined submit program state. It
 * is computed on each read and is the same for every requester. RaiseChanged only fires the
 * Changed event, and the factory calls it on a state change of any interpreter other than the main
 * one.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProState0MemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly ProgramInfoUpdater owner;

        #endregion Fields

        #region Constructors

        public ProState0MemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration, string name, ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.owner = owner;
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            return this.owner.GetCombinedSubmitProState();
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
