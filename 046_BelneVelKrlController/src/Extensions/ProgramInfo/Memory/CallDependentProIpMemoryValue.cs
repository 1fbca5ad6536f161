/*
 * Exposes a structure value whose components are resolved per interpreter. Each read asks the
 * owning updater for the requester's interpreter type and returns a calculated structure cached
 * for that type. The component values of that structure are not stored: each access fetches them
 * from the updater again.
 */
using System.Collections.Concurrent;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class CallDependentProIpMemoryValue : ProgramInfoMemoryValueBase
    {
        private readonly IStructure originalValue;
        private readonly ProgramInfoUpdater owner;
        /// <summary>
        /// One wrapper per interpreter type, so repeated reads from the same interpreter get the
        /// same structure instance.
        /// </summary>
        private readonly ConcurrentDictionary<InterpreterType, CalculatedStructure> structures;

        public CallDependentProIpMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration,
            string name, IStructure originalValue, ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            structures = new ConcurrentDictionary<InterpreterType, CalculatedStructure>();

            this.originalValue = originalValue;
            this.owner = owner;
        }

        public override object GetValue(IRequester requester)
        {
            InterpreterType interpreterType = owner.GetCallDependentInterpreterType(requester);
            // If no program is selected for that type, the updater returns null and the component
            // reads as not initialized.
            return structures.GetOrAdd(interpreterType,
                                       i => new CalculatedStructure(originalValue,
                                                                    (c, o) => GetComponentValue(c, i, o)));
        }

        public void RaiseChanged()
        {
            OnChanged();
        }

        protected override void OnDispose()
        {
            structures.Clear();
        }

        private object GetComponentValue(string name, InterpreterType interpreterType, object defaultValue)
        {
            return owner.GetProIpComponentValue(interpreterType, name, defaultValue);
        }
    }
}
