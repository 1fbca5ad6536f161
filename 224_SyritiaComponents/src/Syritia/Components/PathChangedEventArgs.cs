using System;

namespace Syritia.Components
{
    /// <summary>
    /// Tells that a configured application path was changed.
    /// </summary>
    public class PathChangedEventArgs : EventArgs
    {
        public PathChangedEventArgs(string identifier, string newValue)
        {
            this.Identifier = identifier;
            this.NewValue = newValue;
        }

        public string Identifier { get; }

        public string NewValue { get; }
    }
}
