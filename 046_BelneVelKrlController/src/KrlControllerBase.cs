using System;
using System.Collections.Generic;
using System.Threading;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlController.Messaging;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;
using MessageSeverity = BelneVel.KrlController.Core.Messaging.MessageSeverity;

namespace BelneVel.KrlController
{
    /// <summary>
    /// Defines a base class for implementing <see cref="IKrlController" />.
    /// </summary>
    public abstract class KrlControllerBase : IKrlSlimController, IKrlController, IDisposable
    {
        /// <summary>
        /// Occurs when the capabilities of this instance has been changed.
        /// </summary>
        public event EventHandler<ControllerCapabilitiesChangedEventArgs> CapabilitiesChanged;

        /// <summary>
        /// Occurs when the available interpreters has been changed.
        /// </summary>
        public event EventHandler<InterpetersChangedEventArgs> InterpretersChanged;

        /// <summary>
        /// Set by Dispose(bool). Overrides use it to skip cleanup that has already been done.
        /// </summary>
        protected bool Disposed;

        private readonly Messages messages;

        /// <summary>
        /// Gets all interpreters currently managed by this controller.
        /// </summary>
        /// <value>
        /// The interpreters.
        /// </value>
        public abstract IReadOnlyCollection<IInterpreter> Interpreters { get; }

        /// <summary>
        /// Gets the available messages.
        /// </summary>
        /// <value>
        /// The messages.
        /// </value>
        public virtual IMessages Messages => messages;

        /// <summary>
        /// Gets the capabilities of this instance.
        /// </summary>
        /// <value>
        /// The capabilities of this instance.
        /// </value>
        public abstract ControllerCapability Capabilities { get; }

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public abstract IVariables Variables { get; }

        /// <summary>
        /// Gets the signals.
        /// </summary>
        /// <value>
        /// The signals.
        /// </value>
        public abstract ISignals Signals { get; }

        /// <summary>
        /// Gets the position data.
        /// </summary>
        /// <value>
        /// The position data.
        /// </value>
        public abstract IPositionData PositionData { get; }

        /// <summary>
        /// Selects an interpreter.
        /// </summary>
        /// <param name="interpreterType">The interpreter type.</param>
        /// <param name="path">The path.</param>
        public abstract void Select(InterpreterType interpreterType, string path);

        /// <summary>
        /// Gets the specified interpreter.
        /// If the interpreter is not available, <c>null</c> is returned.
        /// </summary>
        /// <param name="interpreterType">The interpreter type.</param>
        /// <returns>The interpreter.</returns>
        public abstract IInterpreter GetInterpreter(InterpreterType interpreterType);

        /// <summary>
        /// Reload this instance.
        /// </summary>
        public abstract void Reload();

        /// <summary>
        /// Gets and sets what behavior should be performed for line numbers.
        /// On default module attributes are included.
        /// </summary>
        /// <value>
        /// The line number behavior.
        /// </value>
        public LineNumberBehavior LineNumberBehavior { get; set; }

        /// <summary>
        /// Gets and sets the submit throttling action.
        /// On default a 1 millisecond sleep is done after each tick.
        /// </summary>
        /// <value>
        /// The submit throttling action.
        /// </value>
        public Action SubmitThrottlingAction { get; set; }

        /// <summary>
        /// Gets the memory manager.
        /// This property is usually used by extensions only.
        /// </summary>
        /// <value>
        /// The memory manager.
        /// </value>
        public abstract IMemoryManager MemoryManager { get; }

        /// <summary>
        /// Gets the LANDALIA.MotionControl motion data.
        /// This property is usually used by extensions only.
        /// </summary>
        /// <value>
        /// The motion data.
        /// </value>
        public IMotionExecution MotionExecution { get; }
        
        /// <summary>
        /// Gets the specified interpreter.
        /// This method is usually used by extensions only.
        /// </summary>
        /// <param name="interpreterType">Type of the interpreter.</param>
        /// <returns>The interpreter.</returns>
        public abstract IKrlInterpreter GetKrlInterpreter(InterpreterType interpreterType);

        /// <summary>
        /// The tag is stored unchanged on the message for callers to identify it later.
        /// </summary>
        internal virtual IMessage AddMessage(MessageSeverity severity, string text, object tag)
        {
            var message = new Message(severity, text)
                          {
                              Tag = tag
                          };

            messages.Add(message);

            return message;
        }

        internal virtual IMessage AddMessage(MessageSeverity severity, string text)
        {
            return AddMessage(severity, text, null);
        }

        /// <summary>
        /// Wait messages are keyed by their IWait, which lets RemoveWaitMessage remove them using
        /// the same object.
        /// </summary>
        internal virtual IMessage AddWaitMessage(IWait wait)
        {
            var message = new Message(wait);
            messages.Add(message);

            return message;
        }

        internal void ClearMessages()
        {
            messages.Clear();
        }

        /// <summary>
        /// Messages are looked up by their integer handle or id.
        /// </summary>
        internal virtual bool ContainsMessage(int handle)
        {
            return messages.Contains(handle);
        }

        internal virtual bool RemoveMessage(int id)
        {
            return messages.Remove(id);
        }

        internal virtual void RemoveWaitMessage(IWait wait)
        {
            messages.Remove(wait);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The base class owns no resources, so here it only marks the instance as disposed.
            Disposed = true;
        }

        /// <summary>
        /// Raises the <see cref="InterpretersChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="InterpetersChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnInterpretersChanged(InterpetersChangedEventArgs e)
        {
            // Raised synchronously on the thread that selected or deselected the interpreter.
            InterpretersChanged?.Invoke(this, e);
        }

        internal abstract void Deselect(InterpreterType interpreterType);

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) followed by SuppressFinalize is the standard disposable pattern; the
            // finalizer path is skipped because managed cleanup has already run.
            Dispose(disposing: true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlControllerBase"/> class.
        /// </summary>
        /// <param name="motionExecution">The motion execution interface.</param>
        /// <exception cref="System.ArgumentNullException">motionExecution</exception>
        protected KrlControllerBase(IMotionExecution motionExecution)
        {
            // A motion execution is required; a null argument throws before any other state is
            // set.
            MotionExecution = motionExecution ?? throw new ArgumentNullException(nameof(motionExecution));

            messages = new Messages();

            // Every controller throttles submits by default; callers can replace or null this
            // before selecting submits.
            SubmitThrottlingAction = DefaultSubmitThrottlingAction;
        }

        /// <summary>
        /// The action that is called by default to throttle submit interpreters.
        /// </summary>
        protected static readonly Action DefaultSubmitThrottlingAction = () => Thread.Sleep(1);
    }
}
