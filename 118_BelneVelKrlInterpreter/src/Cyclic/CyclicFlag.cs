/*
 * Mirrors a boolean KRL expression into a memory value. A ConditionMonitor evaluates the
 * expression against the memory scope of the given function stack. Each time it reports a change,
 * OnExpressionChanged writes the new boolean into the memory value. Dispose ends the change
 * registration first and then disposes the monitor.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;


namespace BelneVel.KrlInterpreter.Cyclic
{
    internal class CyclicFlag : ICyclicFlag
    {
        private readonly ConditionMonitor conditionMonitor;
        /// <summary>
        /// Handle from RegisterForChange, kept so Dispose can end the subscription made in the
        /// constructor.
        /// </summary>
        private readonly IDisposable changeRegistration;
        
        private bool disposed;

        public CyclicFlag(int index, IMemoryValue memoryValue, IKrlExpression expression, IFunctionStack functionStack)
        {
            this.Index = index;
            // The target value and the expression are both required; a null for either throws
            // before any monitor is created.
            this.MemoryValue = memoryValue ?? throw new ArgumentNullException(nameof(memoryValue));
            this.Expression = expression ?? throw new ArgumentNullException(nameof(expression));

            this.conditionMonitor = new ConditionMonitor(expression, new Evaluator(), functionStack.MemoryScope);
            this.changeRegistration = this.conditionMonitor.RegisterForChange(this.OnExpressionChanged);
        }

        public int Index { get; }

        public IKrlExpression Expression { get; }

        public IMemoryValue MemoryValue { get; }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Formats as $CYCFLAG[index] followed by the expression's KRL text.
            return $"$CYCFLAG[{this.Index}], {this.Expression?.ToKrl()}";
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed & disposing)
            {
                this.changeRegistration.Dispose();
                this.conditionMonitor.Dispose();
            }
            this.disposed = true;
        }

        private void OnExpressionChanged(bool value)
        {
            // The value is written with Requesters.System, not with an interpreter requester.
            this.MemoryValue.SetValue(value, Requesters.System);
        }
    }
}
