using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Raised when a DTM reports changed parameters; the sender is the DTM's proxy.
    /// </summary>
    public class ParameterChangedEventArgs : EventArgs
    {
        public ParameterChangedEventArgs()
        {
        }

        /// <param name="parameter">The DTM's parameter document after the change.</param>
        public ParameterChangedEventArgs(string parameter)
        {
            this.Parameter = parameter;
        }

        /// <summary>The DTM's parameter document (FDT XML) after the change; null when the DTM gave none.</summary>
        public string Parameter { get; }
    }
}
