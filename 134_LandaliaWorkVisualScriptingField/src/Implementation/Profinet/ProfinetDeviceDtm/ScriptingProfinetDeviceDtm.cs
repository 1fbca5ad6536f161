/*
 * Wraps a generic Profinet device DTM for scripts. The constructor stores the DTM and builds one
 * network helper and one modules helper from that same instance, so all three get-only properties
 * refer to a single device for the wrapper's lifetime.
 */
using Landalia.WorkVisual.Scripting.FieldbusConfiguration.Interfaces.Profinet.ProfinetDeviceDtm;
using BelneVel.Dtms.Profinet;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation.Profinet.ProfinetDeviceDtm
{
    public class ScriptingProfinetDeviceDtm: IScriptingProfinetDeviceDtm
    {
        public ScriptingProfinetDeviceDtm(GenericProfinetDeviceDtm deviceDtm)
        {
            this.DeviceDtm = deviceDtm;
            this.ScriptingProfinetDeviceDtmNetwork = new ScriptingProfinetDeviceDtmNetwork(deviceDtm);
            this.ScriptingProfinetDeviceDtmModules = new ScriptingProfinetDeviceDtmModules(deviceDtm);
        }

        public GenericProfinetDeviceDtm DeviceDtm { get; }

        public IScriptingProfinetDeviceDtmNetwork ScriptingProfinetDeviceDtmNetwork { get; }

        public IScriptingProfinetDeviceDtmModules ScriptingProfinetDeviceDtmModules { get; }
    }
}
