/*
 * A script-facing Profinet device: the underlying generic device DTM plus separate views of its
 * modules and its network settings.
 */
using BelneVel.Dtms.Profinet;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm
{
    public interface IScriptingProfinetDeviceDtm
    {
        GenericProfinetDeviceDtm DeviceDtm { get; }

        IScriptingProfinetDeviceDtmModules ScriptingProfinetDeviceDtmModules { get; }

        IScriptingProfinetDeviceDtmNetwork ScriptingProfinetDeviceDtmNetwork { get; }
    }
}
