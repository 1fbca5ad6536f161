/*
 * Event payload for a changed signal connection: the source and destination signal sets plus error
 * messages, stored exactly as passed, with no null checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    public class ChangedSignalConnectionEventArgs : EventArgs
    {
        public ChangedSignalConnectionEventArgs(IEnumerable<ConnectableSignal> source, IEnumerable<ConnectableSignal> destination, StringCollection errorMessages)
        {
            this.Source = source;
            this.Destination = destination;
            this.ErrorMessages = errorMessages;
        }

        public IEnumerable<ConnectableSignal> Destination { get; private set; }

        /// <summary>
        /// If the caller passes null, this stays null; no empty collection is put in its place.
        /// </summary>
        public StringCollection ErrorMessages { get; private set; }

        public IEnumerable<ConnectableSignal> Source { get; private set; }
    }
}
