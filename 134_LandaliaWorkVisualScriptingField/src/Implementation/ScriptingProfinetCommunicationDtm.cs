/*
 * Wraps a Profinet communication DTM. The base wrapper gets its DTM proxy, and configuration
 * export goes straight to the Profinet DTM with the file path and recursive flag unchanged.
 */
using BelneVel.Dtms.Profinet.Interfaces;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    internal class ScriptingProfinetCommunicationDtm : ScriptingCommunicationDtm, IScriptingProfinetCommunicationDtm
    {
        private readonly IProfinetCommunicationDtm profinetCommunicationDtm;

        public ScriptingProfinetCommunicationDtm(IProfinetCommunicationDtm internalDtmProxy)
            : base(internalDtmProxy.DtmProxy)
        {
            this.profinetCommunicationDtm = internalDtmProxy;
        }

        public void ExportConfiguration(string filePath, bool recursive)
        {
            profinetCommunicationDtm.ExportConfiguration(filePath, recursive);
        }
    }
}
