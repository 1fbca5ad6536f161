/*
 * Exposes a read-only array variable whose items are computed from a ProgramInfoUpdater, with a
 * separate computed array for each interpreter type resolved from the requester. GetValue lazily
 * builds one CalculatedArray per interpreter type and caches it. Every item lookup receives the
 * interpreter type, the KRL index and a template structure. RaiseChanged only fires the Changed
 * event and leaves the cache as it is.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using System;
using System.Collections.Concurrent;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal class ProIpExtMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly ConcurrentDictionary<InterpreterType, IArray> cachedArrays;
        private readonly IStructure defaultStructureElement;
        private readonly IArray originalValue;
        private readonly ProgramInfoUpdater owner;

        #endregion Fields

        #region Constructors

        public ProIpExtMemoryValue(
            IMemoryScope scope,
            IVariableDeclaration variableDeclaration,
            string name,
            IArray originalValue,
            ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.owner = owner;
            this.originalValue = originalValue;
            // The template is element 0 of the original array, and it must be an
            // IStructurePointer. An empty array or any other element type throws here.
            this.defaultStructureElement = ((IStructurePointer)originalValue.GetClrArray().GetValue(0)).OriginalStructure;
            this.cachedArrays = new ConcurrentDictionary<InterpreterType, IArray>();
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            var interpreterType = this.owner.GetCallDependentInterpreterType(requester);

            // GetOrAdd stores only one array per key even under contention. The lambda captures
            // interpreterType, so each cached array forwards its item reads for its own
            // interpreter.
            return this.cachedArrays.GetOrAdd(interpreterType, _ => new CalculatedArray(this.originalValue, krlIndex => this.GetArrayItemValue(interpreterType, krlIndex)));
        }

        public void RaiseChanged()
        {
            this.OnChanged();
        }

        protected override void OnDispose()
        {
        }

        private object GetArrayItemValue(InterpreterType interpreterType, int krlIndex)
        {
            return this.owner.GetProIpExtValue(interpreterType, krlIndex, this.defaultStructureElement);
        }

        #endregion Methods
    }
}
