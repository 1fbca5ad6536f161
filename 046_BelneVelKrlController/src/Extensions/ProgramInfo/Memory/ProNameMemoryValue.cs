/*
 * Exposes a read-only name variable whose value depends on the requester's interpreter type. Each
 * interpreter type gets its own clone of the original array, created on its first request and kept
 * in a concurrent dictionary. Every read and every RaiseChanged rewrites all cached clones from
 * the owner's GetProName, not only the one requested. OnDispose empties the cache.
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
    internal class ProNameMemoryValue : ProgramInfoMemoryValueBase
    {
        #region Fields

        private readonly IArray originalValue;
        private readonly ProgramInfoUpdater owner;
        private readonly ConcurrentDictionary<InterpreterType, IArray> arrays;

        #endregion Fields

        #region Constructors

        public ProNameMemoryValue(
            IMemoryScope scope,
            IVariableDeclaration variableDeclaration,
            string name,
            IArray originalValue,
            ProgramInfoUpdater owner)
            : base(scope, variableDeclaration, name)
        {
            this.originalValue = originalValue;
            this.owner = owner;
            this.arrays = new ConcurrentDictionary<InterpreterType, IArray>();
        }

        #endregion Constructors

        #region Methods

        public override object GetValue(IRequester requester)
        {
            var interpreterType = this.owner.GetCallDependentInterpreterType(requester);
            // The original array must implement ICloneable, or this cast throws. Cloning keeps the
            // names of different interpreters from overwriting each other and leaves the original
            // untouched.
            var value = this.arrays.GetOrAdd(interpreterType, _ => (IArray)((ICloneable)this.originalValue).Clone());
            // The refresh runs after GetOrAdd, so a newly created clone is filled before it is
            // returned.
            this.UpdateValues();
            return value;
        }

        private void UpdateValues()
        {
            foreach (var iv in this.arrays)
            {
                var value = this.owner.GetProName(iv.Key);
                iv.Value.SetStringValue(value, true);
            }
        }

        public void RaiseChanged()
        {
            this.UpdateValues();
            this.OnChanged();
        }

        protected override void OnDispose()
        {
            this.arrays.Clear();
        }

        #endregion Methods
    }
}
