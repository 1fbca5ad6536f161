/*
 * Groups the ten KRL interpreters behind one interface and forwards program commands to the
 * controller's shared sync services. The interpreters are built once from the same variables
 * object and looked up by index or by interpreter type. Run, Select and Execute are passed
 * straight to the shared services, and COM errors are turned into model errors. DisableStart keeps
 * a count of active disables, which Dispose undoes before it disposes each interpreter.
 */
using System;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using BelneVel.KRCModel.Robot.Variables;
using KRCServices = PrimaryInterOp.Cross3Krc;

namespace BelneVel.KRCModel.Robot.Interpreter.Implementation
{
    /// <summary>
    /// Provides the KRL interpreters collection.
    /// </summary>
    [UsedImplicitly]
    public class InterpretersImpl : ModelElementImpl, IInterpreters
    {
        /// <summary>
        /// Order matters: the type indexer uses each enum member's integer value as the array
        /// position.
        /// </summary>
        private readonly InterpreterImpl[] interpreters;
        /// <summary>
        /// Counts DisableStart(true) calls that succeeded and have not yet been matched by a
        /// DisableStart(false). Dispose uses it to lift every remaining disable.
        /// </summary>
        private int countDisableStart;

        /// <summary>Constructor for internal use with RvP.g.ModelElement.</summary>
        public InterpretersImpl(ModelElementImpl parent, IKRLVariables variables)
            : base(parent)
        {
            // Reordering these entries would make the type indexer return the wrong interpreter,
            // for example Robot instead of Submit.
            this.interpreters = new InterpreterImpl[]
            {
                new InterpreterImpl(this, InterpreterTypes.Submit, variables),
                new InterpreterImpl(this, InterpreterTypes.Robot, variables),
                new InterpreterImpl(this, InterpreterTypes.Expression, variables),
                new InterpreterImpl(this, InterpreterTypes.SubExt1, variables), // Reserved
                new InterpreterImpl(this, InterpreterTypes.SubExt2, variables), // Reserved
                new InterpreterImpl(this, InterpreterTypes.SubExt3, variables), // Reserved
                new InterpreterImpl(this, InterpreterTypes.SubExt4, variables), // Reserved
                new InterpreterImpl(this, InterpreterTypes.SubExt5, variables), // Reserved
                new InterpreterImpl(this, InterpreterTypes.SubExt6, variables), // Reserved
                new InterpreterImpl(this, InterpreterTypes.SubExt7, variables) // Reserved
            };
        }

        #region IInterpreters implementation

        IInterpreter IInterpreters.this[int index]
        {
            get
            {
                // An index outside 0..9 throws IndexOutOfRangeException.
                return interpreters[index];
            }
        }

        IInterpreter IInterpreters.this[InterpreterTypes type]
        {
            get
            {
                // None has no array slot, so it maps to null instead of an index.
                return (type != InterpreterTypes.None) ? this.interpreters[(int)type] : null;
            }
        }

        void IInterpreters.DisableStart(bool disable, string errorMsg)
        {
            try
            {
                // SyncSelect and SyncMisc are reached through the InterpreterImpl type, so every
                // interpreter shares the same service objects.
                InterpreterImpl.SyncSelect.DisableStart(disable, errorMsg);
                // The count changes only after the service call succeeds. A failed call leaves the
                // count unchanged.
                if (disable)
                {
                    this.countDisableStart++;
                }
                else if (this.countDisableStart > 0)
                {
                    // An extra enable is still passed to the service but never drives the count
                    // below zero.
                    this.countDisableStart--;
                }
            }
            catch (COMException ex)
            {
                // The error details come from the same sync object that failed, cast to its error
                // interface.
                throw ComError.Handling((KRCServices.IKSyncError)InterpreterImpl.SyncSelect, ex);
            }
        }

        void IInterpreters.Execute(string command)
        {
            try
            {
                InterpreterImpl.SyncMisc.Execute(command);
            }
            catch (COMException e)
            {
                throw ComError.Handling((KRCServices.IKSyncError)InterpreterImpl.SyncMisc, e);
            }
        }

        void IInterpreters.Run(string name, string parameter, bool forceRun)
        {
            try
            {
                InterpreterImpl.SyncSelect.Run(name, parameter, forceRun);
            }
            catch (COMException ex)
            {
                throw ComError.Handling((KRCServices.IKSyncError)InterpreterImpl.SyncSelect, ex);
            }
        }

        void IInterpreters.Select(string name, string parameter, bool forceSelect)
        {
            try
            {
                InterpreterImpl.SyncSelect.Select(name, parameter, forceSelect);
            }
            catch (COMException ex)
            {
                throw ComError.Handling((KRCServices.IKSyncError)InterpreterImpl.SyncSelect, ex);
            }
        }

        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Releases used resources.
        /// </summary>
        /// <param name="disposing">False if the method has been called by the runtime from inside the finalizer and you should not reference other objects. 
        /// True if the method has been called directly or indirectly by a user's code.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // With two disables still counted, the loop sends two enables; each one decrements the
            // count until it reaches 0.
            if (disposing)
            {
                // dispose managed resources
                while (this.countDisableStart > 0)
                {
                    ((IInterpreters)this).DisableStart(false, string.Empty);
                }
                for (int i = 0; i < this.interpreters.Length; ++i)
                {
                    this.interpreters[i].Dispose();
                    // Clearing each slot stops the disposed interpreters from being reached
                    // through the indexers.
                    this.interpreters[i] = null;
                }
            }
            // Runs for both disposing and finalizer calls, so the base class finishes its own
            // cleanup either way.
            base.Dispose(disposing);
        }
        #endregion
    }
}
