using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore.Properties;
using BelneVel.KrlController.Core.Signals;

namespace LanviTix.ProgrammingCore.Online
{
    /// <summary>
    /// Event arguments for <see cref="OnlineConnectionHandler.Signal"/> event.
    /// </summary>
    public class OnlineSignalEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the signals this event reports; a single-signal constructor wraps its signal in a
        /// new one-item list.
        /// </summary>
        public readonly List<Signal> SignalList;
        public readonly IEnumerable<Signal> OldList;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineSignalEventArgs"/> class.
        /// </summary>
        /// <param name="signal">the signal</param>
        /// <param name="oldList">The signal value [ON/OFF/PULSE] fetched back from the controller</param>
        public OnlineSignalEventArgs(Signal signal, IEnumerable<Signal> oldList)
        {
            SignalList = new List<Signal> { signal };
            OldList = oldList;
        }

        /// <summary>
        /// Leaves both lists null, so handlers must check SignalList and OldList before use.
        /// </summary>
        public OnlineSignalEventArgs()
        {
        }

        /// <summary>
        /// Keeps the caller's list as it is, so later changes by the caller show through this
        /// event.
        /// </summary>
        public OnlineSignalEventArgs(List<Signal> signal, IEnumerable<Signal> oldList)
        {
            SignalList = signal;
            OldList = oldList;
        }
    }
}
