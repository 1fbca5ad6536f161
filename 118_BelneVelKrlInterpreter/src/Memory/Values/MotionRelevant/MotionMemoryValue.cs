/*
 * Base class for memory values whose content comes from a motion execution rather than stored
 * data. RegisterMotion binds a value to a single motion; derived classes then get OnMotionAssigned
 * once and receive that motion in every GetValue and SetValue call. The public accessors check the
 * access rule first and then fail if no motion is registered yet. Derived classes raise Changed
 * through OnChanged and release their subscriptions in OnDispose.
 */
using System;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    public abstract class MotionMemoryValue : IMemoryValue, IMemoryMotionAccess
    {
        private bool disposed;

        private IMotionExecution motion;

        public abstract string Name { get; }

        public abstract IAccessRule AccessRule { get; }

        public event EventHandler Changed;

        /// <summary>
        /// Submit wrappers are unwrapped to their OriginalMotion, so a wrapper and its original
        /// count as the same motion. Registering the same motion again does nothing. Registering a
        /// different one once a motion is set throws InvalidOperationException, so OnMotionAssigned
        /// runs at most once per instance.
        /// </summary>
        public void RegisterMotion(IMotionExecution value)
        {
            IMotionExecution newMotion;
            ISubmitMotionExecution submitMotion = value as ISubmitMotionExecution;
            if (submitMotion != null)
            {
                newMotion = submitMotion.OriginalMotion;
            }
            else
            {
                newMotion = value;
            }

            if (ReferenceEquals(newMotion, this.motion))
            {
                return;
            }

            if (this.motion != null)
            {
                throw new InvalidOperationException(
                    $"Multiple motions detected. {newMotion.GetType()} ({newMotion.GetHashCode()}) and {this.motion.GetType()} ({this.motion.GetHashCode()})");
            }

            this.motion = newMotion;
            this.OnMotionAssigned(this.motion);
        }

        public IKrlDeclaration Declaration { get; }

        public IMemoryScope Scope { get; }

        /// <summary>
        /// The access rule is checked before the disposed flag is read; a null AccessRule skips the
        /// check.
        /// </summary>
        public MemoryValueState GetState(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, null);

            return this.disposed ? MemoryValueState.Disposed : MemoryValueState.Initialized;
        }

        /// <summary>
        /// GetMotion throws if RegisterMotion has not been called yet, so registration must precede
        /// any read or write.
        /// </summary>
        public object GetValue(IRequester requester)
        {
            this.AccessRule?.EnsureReadAccess(requester, this.Name, null);
            return this.GetValue(this.GetMotion(), requester);
        }

        public T GetValue<T>(IRequester requester)
        {
            return KrlConvert.ChangeType<T>(this.GetValue(requester));
        }

        public void SetValue(object value, IRequester requester)
        {
            this.AccessRule?.EnsureWriteAccess(requester, this.Name, value, null);
            this.SetValue(value, this.GetMotion(), requester);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected MotionMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
        {
            this.Scope = scope ?? throw new ArgumentNullException(nameof(scope));
            this.Declaration = variableDeclaration;
        }

        protected virtual void Dispose(bool disposing)
        {
            // OnDispose runs only when disposing is true and the value was not already disposed.
            // The flag is set in every case, so later calls do nothing further.
            if (!this.disposed & disposing)
            {
                this.OnDispose();
            }

            this.disposed = true;
        }

        protected abstract void OnMotionAssigned(IMotionExecution motion);

        protected abstract object GetValue(IMotionExecution motion, IRequester requester);

        protected abstract void SetValue(object value, IMotionExecution motion, IRequester requester);

        protected IMotionExecution GetMotion()
        {
            if (this.motion == null)
            {
                throw new InvalidOperationException($"No motion assigned to motion relevant memory value '{this.Name}'.");
            }

            return this.motion;
        }

        protected abstract void OnDispose();

        protected virtual void OnChanged()
        {
            this.Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
