/*
 * Exposes a read-only name variable for one interpreter type fixed at construction, held in the
 * array passed in at creation. GetValue and RaiseChanged both first write the owner's current name
 * for that interpreter into the array with SetStringValue. The same array instance is returned on
 * every read and is changed in place.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProNameInterpreterMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly InterpreterType interpreterType;
        private readonly IArray originalValue;
        private readonly ProgramInfoUpdater owner;

        #endregion Fields

        #region Constructors

        public ProNameInterpreterMemoryValue(
            IMemoryScope scope,
            IVariableDeclaration variableDeclaration,
            string name,
            IArray originalValue,
            ProgramInfoUpdater owner,
            InterpreterType interpreterType)
            : base(scope, variableDeclaration, name)
        {
            this.originalValue = originalValue;
            this.owner = owner;
            this.interpreterType = interpreterType;
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            this.UpdateValue();
            return this.originalValue;
        }

        public void RaiseChanged()
        {
            this.UpdateValue();
            // The array is refreshed before the event fires, and GetValue refreshes it again on
            // each read anyway.
            this.OnChanged();
        }

        protected override void OnDispose()
        {
        }

        private void UpdateValue()
        {
            var value = this.owner.GetProName(this.interpreterType);
            this.originalValue.SetStringValue(value, true);
        }

        #endregion Methods
    }
}
