using System;

namespace BelneVel.Common.LogicalDisplays
{
    /// <summary>
    /// A display was closed by the user or its host, not by the view manager.
    /// </summary>
    public class DisplayClosedItselfEventArgs : EventArgs
    {
        public DisplayClosedItselfEventArgs(LogicalDisplay display)
            : this(display, false)
        {
        }

        public DisplayClosedItselfEventArgs(LogicalDisplay display, bool closeProvider)
        {
            this.Display = display;
            this.CloseProvider = closeProvider;
        }

        public LogicalDisplay Display { get; }

        /// <summary>True if the view model providing the view is to be closed too.</summary>
        public bool CloseProvider { get; }
    }
}
