/*
 * Exposes a read-only structure variable bound to one interpreter type, which is fixed at
 * construction. Its value is a single CalculatedStructure created once over the original
 * structure. That structure forwards every component read, with the stored interpreter type, to
 * the owner's GetProIpComponentValue. The factory reads the public InterpreterType property to
 * decide which instances to notify on a call-stack change.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using System;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProIpMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly ProgramInfoUpdater owner;
        private readonly CalculatedStructure value;

        #endregion Fields

        #region Constructors

        public ProIpMemoryValue(
            IMemoryScope scope,
            IVariableDeclaration variableDeclaration,
            string name,
            IStructure originalValue,
            InterpreterType interpreterType,
            ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.InterpreterType = interpreterType;
            this.owner = owner;
            // The delegate receives a component name and a default value and passes both on to the
            // owner unchanged.
            this.value = new CalculatedStructure(originalValue, this.GetComponentValue);
        }

        #endregion Constructors

        #region Properties

        public InterpreterType InterpreterType { get; }

        #endregion Properties

        #region Methods

        public override object GetValue(IRequester requester)
        {
            return this.value;
        }

        public void RaiseChanged()
        {
            this.OnChanged();
        }

        protected override void OnDispose()
        {
        }

        private object GetComponentValue(string name, object defaultValue)
        {
            return this.owner.GetProIpComponentValue(this.InterpreterType, name, defaultValue);
        }

        #endregion Methods
    }
}
