/*
 * Defines bus categories and a communication DTM contract: a device DTM that can also take child
 * devices with Add and list them.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    public enum BusTypes
    {
        None = 0,
        ControllerBus,
        ExtensionBus,
        SystemBus,
    }

    public interface IScriptingCommunicationDtm : IScriptingDeviceDtm
    {
        void Add([NotNull] IScriptingDeviceDtm device);
        IEnumerable<IScriptingDeviceDtm> GetDevices();
    }
}
