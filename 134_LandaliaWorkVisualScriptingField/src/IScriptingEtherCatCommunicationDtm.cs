using Landalia.WorkVisual.ScriptDtms.Types;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents an EtherCAT device.
    /// </summary>
    public interface IScriptingEtherCatCommunicationDtm : IScriptingCommunicationDtm, IScriptingDeviceDtm, IReplaceProfinetDevice
    {
        /// <summary>
        /// Gets the bus type of the communication module.
        /// </summary>
        BusTypes BusType { get; }

        /// <summary>
        /// Gets the selected config.
        /// </summary>
        string SelectedConfig { get; }

        /// <summary>
        /// Activate the preferred connection config with the given name.
        /// </summary>
        /// <param name="config">
        /// The name of the config to activate.
        /// </param>
        /// <returns>
        /// True iff the config is active at the end of the method.
        /// </returns>
        bool ActivatePreferredConnectionConfig(string config);

        /// <summary>
        /// Rebuild the topology.
        /// </summary>
        /// <returns>
        /// True iff the rebuilding was successfull.
        /// </returns>
        bool RebuildTopology();

        /// <summary>
        /// Resets the preferred connections.
        /// </summary>
        /// <returns>
        /// True iff the reset was successfull.
        /// </returns>
        bool ResetPreferredConnectionConfig();
    }
}
