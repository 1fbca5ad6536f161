using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Dtms.EtherCat.DeviceModel;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting.Extensions;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Implementation with access to user defined preferred connections.
    /// </summary>
    /// <seealso cref="IScriptingPreferredConnectionsProvider"/>
    internal class ScriptingPreferredConnectionsProvider : IScriptingPreferredConnectionsProvider
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ScriptingPreferredConnectionsProvider>();
        private readonly IScriptingController controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingPreferredConnectionsProvider"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public ScriptingPreferredConnectionsProvider(IScriptingController controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Imports the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The config name.</returns>
        public string Import(string fileName)
        {
            // Returns the config name made by the project, which can differ from the file name
            // that was passed in.
            var configName = UserDefinedPreferredConnections.AddFileToProject(controller.GetContainer().Resolve<IServiceProvider>(), fileName);
            Logger.Debug("Config {0} has been imported", fileName);
            return configName;
        }

        /// <summary>
        /// Gets the name of the selected config.
        /// </summary>
        /// <value>
        /// The name of the selected config.
        /// </value>
        public string SelectedConfig
        {
            get
            {
                var bus = this.GetControllerBus();
                if (bus == null)
                {
                    return null;
                }

                return bus.SelectedConfig;
            }
        }

        /// <summary>
        /// Exports a specified config.
        /// </summary>
        /// <param name="fileName">Path of the export location. If no config is selected the standard config is exported.</param>
        public void ExportTo(string fileName)
        {
            // SelectedConfig is read twice, and each read looks up the controller bus again.
            if (this.SelectedConfig == null)
            {
                UserDefinedPreferredConnections.ExportStandardFileTo(fileName);
            }
            else
            {
                // The service provider is resolved from the controller's container on every call.
                UserDefinedPreferredConnections.ExportFileTo(this.controller.GetContainer().Resolve<IServiceProvider>(), this.SelectedConfig, fileName);
            }

            Logger.Debug("Config has been exported to {0}", fileName);
        }

        /// <summary>
        /// Selects a specified config.
        /// </summary>
        /// <param name="configName">The name of the config.</param>
        /// <returns>True if this config could be selected. Otherwise, false.</returns>
        public bool Select(string configName)
        {
            var bus = this.GetControllerBus();
            if (bus == null)
            {
                return false;
            }

            var result = bus.ActivatePreferredConnectionConfig(configName);
            if (result)
            {
                Logger.Debug("Config {0} has been selected", configName);
            }
            else
            {
                Logger.Debug("Config {0} has been not selected", configName);
            }

            return result;
        }

        /// <summary>
        /// Resets the preferred connections to the standard configuration.
        /// </summary>
        public void Reset()
        {
            var bus = this.GetControllerBus();
            if (bus == null)
            {
                return;
            }

            Logger.Debug("Standard Config has been selected");
            bus.ResetPreferredConnectionConfig();
        }

        /// <summary>
        /// Gets all imported configs.
        /// </summary>
        /// <value>
        /// The list of configs.
        /// </value>
        public IEnumerable<string> Configs
        {
            get
            {
                return UserDefinedPreferredConnections.GetUserPreferredConnectionsFiles(this.controller.GetContainer().Resolve<IServiceProvider>());
            }
        }

        /// <summary>
        /// Removes a config.
        /// </summary>
        /// <param name="configName">The name of the config.</param>
        /// <returns>True if this config could be removed. Otherwise, false.</returns>
        public bool Remove(string configName)
        {
            // The file is removed before the bus is checked, so a result of false can still mean
            // the file is gone.
            UserDefinedPreferredConnections.RemoveFile(this.controller.GetContainer().Resolve<IServiceProvider>(), configName);

            var bus = this.GetControllerBus();
            if (bus == null)
            {
                return false;
            }

            // reset config because standard config is selected if used config is removed.
            var result = bus.ResetPreferredConnectionConfig();
            if (result)
            {
                Logger.Debug("Config {0} has been removed", configName);
            }
            else
            {
                Logger.Debug("Config {0} has been not removed", configName);
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the Topology.
        /// </summary>
        /// <returns>True if successful rebuild; otherwise, false.</returns>
        public bool RebuildTopology()
        {
            var bus = this.GetControllerBus();
            if (bus == null)
            {
                return false;
            }

            var result = bus.RebuildTopology();
            if (result)
            {
                Logger.Debug("Rebuild Topology successful");
                return result;
            }

            Logger.Debug("Rebuild Topology failed");
            return result;
        }

        /// <summary>
        /// Sets the value of the given property.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="value">The value of the property.</param>
        public void SetProperty(string name, object value)
        {
            throw new NotSupportedException("Setting a property on this object is not supported");
        }

        /// <summary>
        /// Gets the value of the given property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The value of the property</returns>
        public object GetProperty(string name)
        {
            throw new NotSupportedException("Getting a property value on this object is not supported");
        }

        private IScriptingEtherCatCommunicationDtm GetControllerBus()
        {
            // Each lookup builds a new fieldbus configuration. GetEtherCatCommunicationDtms throws
            // InvalidOperationException when this controller is not the active one.
            var fieldbusConfiguration = this.controller.GetFieldbusConfiguration();
            if (fieldbusConfiguration == null)
            {
                return null;
            }

            // Only the first EtherCAT DTM whose bus type is the controller bus is used. If there
            // is none, null is returned and callers return null or false.
            return fieldbusConfiguration.GetEtherCatCommunicationDtms().FirstOrDefault(x => x.BusType == BusTypes.ControllerBus);
        }
    }
}
