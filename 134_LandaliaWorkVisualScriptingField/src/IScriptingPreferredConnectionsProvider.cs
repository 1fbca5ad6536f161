using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents a provider for all preferred connections configurations of a EtherCAT fieldbus.
    /// </summary>
    public interface IScriptingPreferredConnectionsProvider : IScriptingObject
    {
        /// <summary>
        /// Returns the names of the available configurations.
        /// </summary>
        IEnumerable<string> Configs { get; }

        /// <summary>
        /// Returns the name of the selected config.
        /// </summary>
        string SelectedConfig { get; }

        /// <summary>
        /// Exports the preferred connections into the given file.
        /// </summary>
        /// <param name="fileName">
        /// Absolute path of the export destination.
        /// </param>
        void ExportTo(string fileName);

        /// <summary>
        /// Imports a config exported earlier.
        /// </summary>
        /// <param name="fileName">
        /// The absolute path of the file to import.
        /// </param>
        /// <returns>
        /// The name of the config after import.
        /// </returns>
        string Import(string fileName);

        /// <summary>
        /// Rebuild the topology.
        /// </summary>
        /// <returns>
        /// True iff the rebuild was successfull.
        /// </returns>
        bool RebuildTopology();

        /// <summary>
        /// Removes the configuration with the given <paramref name="configName"/>.
        /// </summary>
        /// <param name="configName">
        /// The name of the config to remove.
        /// </param>
        /// <returns>
        /// True iff the removal was successfull.
        /// </returns>
        bool Remove(string configName);

        /// <summary>
        /// Resets all preferred connections.
        /// </summary>
        void Reset();

        /// <summary>
        /// Selects the preferred connection config with the given name.
        /// </summary>
        /// <param name="configName">
        /// The name of the config to select.
        /// </param>
        /// <returns>
        /// True iff the config is selected at the end of the method.
        /// </returns>
        bool Select(string configName);
    }
}
