/*
 * Provides the shared base for the program-info variables. It holds the scope, declaration and
 * name, reports a read-only access rule, rejects every SetValue with VariableReadonlyException,
 * and converts typed reads through KrlConvert.ChangeType. Subclasses supply GetValue and OnDispose
 * and call OnChanged to fire Changed. GetState reports Destroyed once Dispose has run.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Rules;
using System;

namespace BelneVel.KrlController.Extensions.ProgramInfo.Memory
{
    internal abstract class ProgramInfoMemoryValueBase : IMemoryValue
    {
        #region Fields

        private bool disposed;

        #endregion Fields

        #region Constructors

        protected ProgramInfoMemoryValueBase(IMemoryScope scope, IVariableDeclaration variableDeclaration, string name)
        {
            // Only the scope is checked for null; the declaration and name may be null.
            this.Scope = scope ?? throw new ArgumentNullException(nameof(scope));
            this.Declaration = variableDeclaration;
            this.Name = name;
        }

        #endregion Constructors

        #region Events

        public event EventHandler Changed;

        #endregion Events

        #region Properties

        public IAccessRule AccessRule => AccessRules.ReadOnly;

        public IKrlDeclaration Declaration { get; }

        public string Name { get; }

        public IMemoryScope Scope { get; }

        #endregion Properties

        #region Methods

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public abstract object GetValue(IRequester requester);

        public MemoryValueState GetState(IRequester requester)
        {
            return !this.disposed ? MemoryValueState.Exists : MemoryValueState.Destroyed;
        }

        public T GetValue<T>(IRequester requester)
        {
            return KrlConvert.ChangeType<T>(this.GetValue(requester));
        }

        public void SetValue(object value, IRequester requester)
        {
            throw new VariableReadonlyException(this.Name);
        }

        protected abstract void OnDispose();

        protected virtual void Dispose(bool disposing)
        {
            // OnDispose runs at most once and only when disposing is true. The flag is set
            // regardless, so GetState reports Destroyed either way.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.OnDispose();
                }
            }
            disposed = true;
        }

        protected virtual void OnChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }

        #endregion Methods
    }
}
