using System;

namespace BelneVel.Common.LockHandling
{
    /// <summary>
    /// Lock condition given by a predicate.
    /// </summary>
    public class SimpleLockCondition : LockCondition
    {
        private readonly Predicate<object> condition;
        private readonly string message;
        private readonly Func<string> messageProvider;

        /// <param name="condition">Decides per parameter.</param>
        /// <param name="message">Text when not fulfilled, or null.</param>
        /// <param name="messageProvider">Reads the text each time (it may change with the state), or null.</param>
        public SimpleLockCondition(Predicate<object> condition, string message, Func<string> messageProvider)
        {
            this.condition = condition ?? throw new ArgumentNullException("condition");
            this.message = message;
            this.messageProvider = messageProvider;
        }

        public override string Message
        {
            get { return this.messageProvider != null ? this.messageProvider() : this.message; }
        }

        public override bool IsFulfilled(object parameter)
        {
            return this.condition(parameter);
        }
    }
}
