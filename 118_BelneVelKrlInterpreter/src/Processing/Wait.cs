/*
 * Describes the wait statement that is currently executing: its statement, wait type, duration and
 * an optional message. It also holds a callback that Simulate invokes unless the wait is marked
 * already completed.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>Represents information on the currently executing wait statement.</summary>
    public class Wait : IWait
    {
        /// <summary>
        /// It may be null only when the wait was created as already completed.
        /// </summary>
        private readonly Action simulateCallback;

        /// <summary>
        /// Always creates a pending wait, so a callback is required.
        /// </summary>
        public Wait(IKrlStatement waitStatement, WaitType waitType, TimeSpan waitTime, Action simulateCallback)
        {
            this.simulateCallback = simulateCallback ?? throw new ArgumentNullException("simulateCallback");
            WaitStatement = waitStatement ?? throw new ArgumentNullException("waitStatement");
            WaitType = waitType;
            WaitTime = waitTime;
            IsAlreadyCompleted = false;
        }

        /// <summary>
        /// Allows a null callback only when isAlreadyCompleted is true, because Simulate never
        /// invokes it in that case.
        /// </summary>
        public Wait(IKrlStatement waitStatement, WaitType waitType, TimeSpan waitTime, Action simulateCallback,
            bool isAlreadyCompleted)
        {
            if (!isAlreadyCompleted && simulateCallback == null) throw new ArgumentNullException("simulateCallback");
            this.simulateCallback = simulateCallback;
            WaitStatement = waitStatement ?? throw new ArgumentNullException("waitStatement");
            WaitType = waitType;
            WaitTime = waitTime;
            IsAlreadyCompleted = isAlreadyCompleted;
        }

        public IKrlStatement WaitStatement { get; }

        public WaitType WaitType { get; }

        public string WaitMessage { get; set; }

        public TimeSpan WaitTime { get; }

        public bool IsAlreadyCompleted { get; }

        /// <summary>
        /// Does nothing for an already-completed wait; otherwise it runs the callback on every
        /// call.
        /// </summary>
        public void Simulate()
        {
            if (!IsAlreadyCompleted) simulateCallback();
        }

        /// <summary>Returns a String that represents the current wait statement Data.</summary>
        /// <returns>
        /// A String that represents the current wait statement Data.
        /// </returns>
        public override string ToString()
        {
            // WaitStatement is never null here because both constructors reject null.
            return string.Format("WaitType: {0}, WaitStatement: {1}", WaitType, WaitStatement.ToKrl());
        }
    }
}
