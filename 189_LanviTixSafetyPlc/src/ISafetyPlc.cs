/*
 * A disposable safety PLC tied to one controller id, exposing its script, its safety space and
 * tool signals, and its simulation component.
 */
using System;
using TelveVo.Create3D;
using System.Collections.Generic;
using LanviTix.SafetySignalsCore;

namespace LanviTix.SafetyPlc
{
    public interface ISafetyPlc : IDisposable
    {
        string ControllerId { get; set; }

        IPythonScript Script { get; }

        IEnumerable<ISafetySignal> SafetySpaceSignals { get; }
        ISafetySignal SafetyToolSignal { get; }

        ISimComponent SimComponent { get; }
    }
}
