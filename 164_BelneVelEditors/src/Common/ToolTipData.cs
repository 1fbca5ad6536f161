using System;
using System.Windows;
using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// A tooltip handed out by a tooltip provider: its content, a notice when the content changes
    /// (e.g. once a model has loaded) and the provider told when the tooltip is closed.
    /// </summary>
    public class ToolTipData : IDisposable
    {
        private readonly IToolTipProvider provider;

        private UIElement content;

        private bool disposed;

        public ToolTipData(IToolTipProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// Raised when the content is replaced.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// The element the tooltip shows.
        /// </summary>
        public UIElement Content
        {
            get
            {
                return this.content;
            }

            set
            {
                if (ReferenceEquals(this.content, value))
                {
                    return;
                }

                this.content = value;
                this.Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Tells the provider once that the tooltip was closed.
        /// </summary>
        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            this.provider?.ToolTipClosed(this);
        }
    }
}
