using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Interrupts
{
    /// <summary>
    /// One interrupt declaration at a single priority. All state changes and condition callbacks
    /// share changeLock, so enabling and firing cannot interleave.
    /// </summary>
    internal class Interrupt : IInterrupt, IDisposable
    {
        private readonly KrlInterpreter krlInterpreter;
        private readonly object changeLock;

        private bool disposed;

        private ConditionMonitor conditionMonitor;
        private IDisposable callbackRegistration;
        private bool pushOnEnable;

        public Interrupt(KrlInterpreter krlInterpreter, IKrlInterruptDeclaration interruptDeclaration, IFunctionStack functionStack, int priority, object[] callParameters)
        {
            this.krlInterpreter = krlInterpreter;
            this.InterruptDeclaration = interruptDeclaration;
            this.FunctionStack = functionStack;
            Priority = priority;
            this.CallParameters = callParameters;
            this.changeLock = new object();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the interrupt priority.
        /// </summary>
        public int Priority { get; }

        /// <summary>
        /// Gets the <see cref="IKrlInterruptDeclaration"/>.
        /// </summary>
        public IKrlInterruptDeclaration InterruptDeclaration { get; }

        /// <summary>
        /// Gets the owning <see cref="IFunctionStack"/>.
        /// </summary>
        public IFunctionStack FunctionStack { get; }

        /// <summary>
        /// Gets a value indicating whether the interrupt was declared global.
        /// </summary>
        public bool IsGlobal => this.InterruptDeclaration.Global;

        /// <summary>
        /// Gets a value indicating whether the interrupt has been activated by the
        /// <see cref="KrlProgramLanguage.InterruptActivateKeyword" /> statement.
        /// </summary>
        public bool IsActivated { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the interrupt has been enabled by the
        /// <see cref="KrlProgramLanguage.InterruptEnableKeyword" /> statement.
        /// </summary>
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Gets an array with the variables on which the interrupt is called.
        /// </summary>
        public object[] CallParameters { get; }

        /// <inheritdoc />
        public override string ToString() => $"{this.Priority}: {this.InterruptDeclaration.ToKrl()}";

		/// <summary>
		/// Will activate the interrupt.
		/// </summary>
		public void Activate()
        {
            // Activation also enables. The condition monitor is built only once, so activating an
            // already active interrupt keeps its monitor and pending state.
            lock (this.changeLock)
            {
                this.IsActivated = true;
                this.IsEnabled = true;

                if (this.conditionMonitor == null)
                {
                    this.conditionMonitor = new ConditionMonitor(this.InterruptDeclaration.Condition, new Evaluator(), this.FunctionStack.MemoryScope);
                    // The monitor calls OnConditionFulfilled when the declared condition is met,
                    // evaluated against the owning stack's memory scope.
                    this.callbackRegistration = this.conditionMonitor.Register(this.OnConditionFulfilled, false);
                    this.pushOnEnable = false;
                }
            }
        }

        /// <summary>
        /// Will deactivate the interrupt.
        /// </summary>
        public void Deactivate()
        {
            // Deactivation drops the monitor and any pending trigger, so a later Activate starts
            // with no pending call.
            lock (this.changeLock)
            {
                this.IsActivated = false;
                this.IsEnabled = false;
                if(this.conditionMonitor != null)
                {
                    this.conditionMonitor.Dispose();
                    this.callbackRegistration.Dispose();
                    this.conditionMonitor = null;
                    this.callbackRegistration = null;
                    this.pushOnEnable = false;
                }
            }
        }

        /// <summary>
        /// Enables the interrupt after is has been deactivated without removing any
        /// previously awaiting triggers.
        /// </summary>
        public void Enable()
        {
            lock (this.changeLock)
            {
                // Enable and Disable are only valid between Activate and Deactivate; otherwise
                // InvalidInterruptOperationException is thrown.
                if (!this.IsActivated)
				{
					throw new InvalidInterruptOperationException(this.Priority);
				}

                this.IsEnabled = true;

                // A condition met while disabled is delivered once here, so at most one pending
                // call survives a disable period.
                if (this.pushOnEnable)
                {
                    this.PushInterruptToStack();
                    this.pushOnEnable = false;
                }
            }
        }

        /// <summary>
        /// Disables the interrupt temporarily without removing it or any
        /// previously expired delayed call requests.
        /// </summary>
		public void Disable()
		{
            lock (this.changeLock)
            {
                if (!this.IsActivated)
				{
				    throw new InvalidInterruptOperationException(this.Priority);
				}

                this.IsEnabled = false;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unlike Deactivate, this leaves the IsActivated and IsEnabled flags as they are; only
            // the monitor is released.
            if(!this.disposed & disposing)
            {
                lock (this.changeLock)
                {
                    if (this.conditionMonitor != null)
                    {
                        this.conditionMonitor.Dispose();
                        this.callbackRegistration.Dispose();
                        this.conditionMonitor = null;
                        this.callbackRegistration = null;
                    }
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// Runs on the monitor's thread. A disabled interrupt remembers the hit instead of dropping
        /// it.
        /// </summary>
        private void OnConditionFulfilled()
        {
            lock (this.changeLock)
            {
                if (this.IsEnabled)
                {
                    this.PushInterruptToStack();
                }
                else
                {
                    this.pushOnEnable = true;
                }
            }
        }

        private void PushInterruptToStack()
        {
            // The same interrupt is never stacked twice; a repeat hit while its handler is still
            // running is ignored.
            if (this.IsInterruptOnStack())
            {
                return;
            }

            ((IMutableMotionQueue)this.krlInterpreter.MotionQueue).StartInterrupt();
            // The motion queue is told first so motion handling is switched before the handler's
            // stack is pushed.
            this.krlInterpreter.PushFunctionStackForInterruptCall(this);
        }

        private bool IsInterruptOnStack()
        {
            var matchingStack = this.krlInterpreter.CallStack.Where(this.IsInterruptFunctionStack);
            return matchingStack.Any();
        }

        /// <summary>
        /// Matches on type, priority and called function, so a different declaration reusing this
        /// priority is treated as another interrupt.
        /// </summary>
        private bool IsInterruptFunctionStack(IFunctionStack functionStack)
        {
            return functionStack.Type == FunctionType.Interrupt
                   && functionStack.Priority == this.Priority
                   && functionStack.Call == this.InterruptDeclaration.Call;
        }
    }
}
