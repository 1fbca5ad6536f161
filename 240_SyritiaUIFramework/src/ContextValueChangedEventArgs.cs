using System;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The context whose value changed.
    /// </summary>
    public class ContextValueChangedEventArgs : EventArgs
    {
        public ContextValueChangedEventArgs(IContext context)
        {
            this.Context = context;
        }

        public IContext Context { get; }

        /// <summary>
        /// Gets the current value of the context.
        /// </summary>
        public object NewValue
        {
            get
            {
                return this.Context.Value;
            }
        }
    }
}
