/*
 * Pairs a signal with one value read at a given time; the constructor sets all three parts, and
 * they are not changed afterwards.
 */
using System;
using BelneVel.Dtms.Profinet.UserInterface.Diagnostics;

namespace BelneVel.Dtms.Profinet.SignalProviding
{
    internal class SignalValue : IDeviceSignalValue
    {
        public SignalValue(DateTime time, IDeviceSignal signal, double value)
        {
            Time = time;
            Signal = signal;
            Value = value;
        }

        public DateTime Time { get; private set; }

        public IDeviceSignal Signal { get; private set; }

        public double Value { get; private set; }
    }
}
