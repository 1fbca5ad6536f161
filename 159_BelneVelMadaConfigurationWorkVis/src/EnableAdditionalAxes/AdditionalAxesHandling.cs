using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.WorkVisual.EnableAdditionalAxes
{
    using EnableAdditionalAxes = BelneVel.AtomsServices.EnableAdditionalAxes.EnableAdditionalAxes;

    /// <summary>
    /// Works out how many non-robot drive axes a controller physically uses and enables enough of
    /// them through additional axes options, either by adding options or by replacing the existing
    /// ones.
    /// </summary>
    public class AdditionalAxesHandling : IAdditionalAxesHandling
    {
        /// <summary>
        /// Treats two connections as equal when they share the same source and source channel, so
        /// that several connections on one channel count as a single axis.
        /// </summary>
        private class SourceChannelComparer : IEqualityComparer<IInterfaceConnection>
        {
            private SourceChannelComparer()
            {
            }

            public bool Equals(IInterfaceConnection x, IInterfaceConnection y)
            {
                if (x == null)
                {
                    throw new ArgumentNullException("x");
                }
                if (y == null)
                {
                    throw new ArgumentNullException("y");
                }
                // The sources are compared with object Equals, while GetHashCode uses the object
                // identifier; both must agree for Distinct to merge duplicates.
                if (Equals(x.Source, y.Source))
                {
                    return x.SourceChannelIndex.Equals(y.SourceChannelIndex);
                }
                return false;
            }

            public int GetHashCode(IInterfaceConnection obj)
            {
                // XOR of both hashes: connections that are equal by source and channel always
                // produce the same hash.
                return obj.Source.GetObjectIdentifer().GetHashCode() ^ obj.SourceChannelIndex.GetHashCode();
            }

            /// <summary>
            /// Returns a new instance on every access; the comparer holds no state, so any instance
            /// behaves the same.
            /// </summary>
            public static SourceChannelComparer Instance => new SourceChannelComparer();
        }
        private readonly ICommandProvider commandProvider;
        private readonly IMadaServicesFactory madaServicesFactory;
        private readonly IObjectStore objectStore;

        [InjectionConstructor]
        public AdditionalAxesHandling(IObjectStore objectStore, ICommandProvider commandProvider, IMadaServicesFactory madaServicesFactory)
        {
            this.objectStore = objectStore;
            this.commandProvider = commandProvider;
            this.madaServicesFactory = madaServicesFactory;
        }

        /// <summary>
        /// Returns the supported ext axis count via the option
        /// </summary>
        public int GetSupportedExternalAxes(IEnumerable<string> installedOptions)
        {
            return EnableAdditionalAxesHelpers.GetSupportedAdditionalAxes(installedOptions);
        }

        /// <summary>
        /// Checks if missing addition axes options could be replaced
        /// </summary>
        /// <param name="controller"> The device controller to replace the options at</param>
        /// <param name="optionsToReplace"> The additional axes options </param>
        public bool CanReplaceOptions(IDeviceController controller, out IEnumerable<int> optionsToReplace)
        {
            // Only options that match the additional axes pattern count here, but the missing
            // count also includes other options. The two can differ, so replacing is offered only
            // when some matching option already exists.
            var supportedAxes = GetSupportedExternalAxes(controller, false);
            var missingAxes = CalculateMissingAxes(controller, true);

            if (missingAxes <= 0 || supportedAxes <= 0)
            {
                optionsToReplace = new List<int>();
                return false;
            }

            // Replacement covers the whole physical axis count rather than just the gap, because
            // ReplaceOptions deletes every current additional axes option first.
            int count = GetExternalAxesCount(controller);
            optionsToReplace = EnableAdditionalAxesHelpers.CalculateReplacementOptions(count);
            return true;
        }

        /// <summary>
        /// Checks if missing additional axes could be solved via additive options
        /// </summary>
        /// <param name="controller">The device controller to get missing axes from</param>
        /// <param name="optionsToAdd">The additional axes options </param>
        public bool CanAggregateOptions(IDeviceController controller, out IEnumerable<int> optionsToAdd)
        {
            var missingAxes = CalculateMissingAxes(controller, true);

            if (missingAxes <= 0)
            {
                optionsToAdd = new List<int>();
                return false;
            }

            optionsToAdd = EnableAdditionalAxesHelpers.CalculateAggregationOptions(controller, missingAxes);
            return true;
        }

        /// <summary>
        /// Replaces existing additional axes option(s) with given options
        /// </summary>
        /// <param name="controller">The device controller to replace options at</param>
        /// <param name="optionsToAdd">The additional axes options </param>
        public void ReplaceOptions(IDeviceController controller, IEnumerable<int> optionsToAdd)
        {
            // The current options are collected before anything is removed. Removing first and
            // then adding keeps the old options from adding to the new total.
            var currentOptions = GetAdditionalAxesOptions(controller);
            RemoveOptions(currentOptions);
            AddOptions(controller, optionsToAdd);
        }

        /// <summary>
        /// Adds new additional axes option(s) with given options without deleting existing options
        /// </summary>
        /// <param name="controller">The device controller to add options to</param>
        /// <param name="optionsToAdd">The additional axes options </param>
        public void AggregateOptions(IDeviceController controller, IEnumerable<int> optionsToAdd)
        {
            AddOptions(controller, optionsToAdd);
        }


        public bool HasSufficientOptionSupport(IDeviceController controller)
        {
            // True when the options, including other options for the same feature, cover at least
            // the physically connected axes.
            return CalculateMissingAxes(controller, true) <= 0;
        }

        public IEnumerable<IOptionDescription> GetAdditionalAxesOptions(IDeviceController controller)
        {
            return EnableAdditionalAxesHelpers.CurrentlyUsedOptions(controller);
        }

        /// <summary>
        /// Returns the supported ext axis count via the options of the controller
        /// </summary>
        /// <param name="controller">The device controller to get the options from</param>
        /// <param name="includeOtherOptions">consider other options which are enables the same feature</param>
        /// <returns>the supported ext axis count via the options</returns>
        public int GetSupportedExternalAxes(IDeviceController controller, bool includeOtherOptions)
        {
            return EnableAdditionalAxesHelpers.GetSupportedAdditionalAxes(controller, includeOtherOptions);
        }

        /// <summary>
        /// Checks if additional axes option should be inserted for given controller
        /// </summary>
        /// <param name="controller">the device controller</param>
        /// <returns>true if controller firmware supports options or false otherwise</returns>
        public bool SupportsAdditionalAxesOption(IDeviceController controller)
        {
            var version = controller.GetFirmwareVersion();

            // Firmware older than 8.7.0, or an unknown version, reports no support.
            var target = new Version(8, 7, 0);
            return version != null && version >= target;
        }

        /// <summary>
        /// Returns supported axes based on the given opion.
        /// </summary>
        /// <param name="axesOption">the axes option</param>
        /// <returns>supported axes based on the given opion</returns>
        public int ParseSupportedAxesDigit(string axesOption)
        {
            return EnableAdditionalAxesHelpers.ParseSupportedAxesDigit(axesOption);
        }

        private void AddOption(IDeviceController controller, string requiredOption)
        {
            // With no command provider nothing is added and no error is raised.
            if (this.commandProvider != null)
            {
                var command = commandProvider.GetCommand<IAddOptionCommand>();
                var optionDescription = GetInstalledOptionDescription(requiredOption);
                // Parsed from the identifier, so an identifier that does not match the option
                // pattern gives 0.
                var axesCount = EnableAdditionalAxesHelpers.ParseSupportedAxesDigit(requiredOption);

                // An option description found in the catalog is used as is. Otherwise a new option
                // is created at version 1.0.0 and its axes count is stored as a property, so
                // GetSupportedAdditionalAxes can read it back.
                if (optionDescription != null)
                {
                    command.Execute(controller, optionDescription, new AddOptionCommandDefaultBehavior(objectStore));
                }
                else
                {
                    command.Execute(controller, requiredOption, new Version(1, 0, 0), requiredOption);
                    // The property has to be written inside an object store transaction.
                    using (var trans = new OsTrans(this.objectStore, "Option"))
                    {
                        command.Option.PropertiesRoot.CreateProperty(EnableAdditionalAxes.SupportedAdditionalAxesIdentifier, axesCount);
                        trans.EndUpdate();
                    }
                }
            }
        }

        private void AddOptions(IDeviceController controller, IEnumerable<int> additionalAxesDigits)
        {
            foreach (var additionalAxesDigit in additionalAxesDigits)
            {
                AddOption(controller, EnableAdditionalAxesHelpers.CreateOptionIdentifier(additionalAxesDigit));
            }
        }

        private int CalculateMissingAxes(IDeviceController controller, bool includeOtherOptions)
        {
            int maxAxesForConfiguration = GetExternalAxesCount(controller);
            int supportedAxes = EnableAdditionalAxesHelpers.GetSupportedAdditionalAxes(controller, includeOtherOptions);
            int missingAxes = maxAxesForConfiguration - supportedAxes;
            // Clamped to 0, so spare supported axes never show up as a negative shortfall.
            return Math.Max(0, missingAxes);
        }

        /// <summary>
        /// Returns the number of external axes at the given device controller
        /// </summary>
        /// <param name="deviceController">the device controller</param>
        /// <returns>Returns the number of external axes at the given device controller</returns>
        /// <remarks>
        /// Note the external axis count is not as determined by the option.
        /// It is the count of external axes that are physically connected the controller
        /// </remarks>
        private int GetExternalAxesCount(IDeviceController deviceController)
        {
            var connectionManager = madaServicesFactory.GetConnectionManager(deviceController);
            // Default connections are refreshed before counting so the count reflects the current
            // configuration.
            connectionManager.RefreshDefaultConnections("EnableAdditionalAxesAnalyzer");

            return
                connectionManager.GetConnections()
                    .Select(c => c.ConnectionObject)
                    .OfType<IInterfaceConnection>()
                    .Where(c => c.ConnectionId == "ServoLink")
                    .Where(c => !this.IsRobotDriveConnection(c))
                    .Distinct(SourceChannelComparer.Instance)
                    .Count();
        }

        private IOptionDescription GetInstalledOptionDescription(string identifier)
        {
            var catalog = objectStore.Solution.Catalogs;
            // Returns null when the catalog has no such identifier, and the caller then creates
            // the option instead.
            if (!catalog.ContainsKey(identifier)) return null;

            var catalogContent = catalog[identifier];
            return catalogContent?["Option"] as IOptionDescription;
        }

        private bool IsRobotDrive(IDrive drive)
        {
            var node = drive?.GetNode();
            return node?.KinematicMachine != null && node.KinematicMachine.IsRobot;
        }

        private bool IsRobotDriveConnection(IInterfaceConnection connection)
        {
            var drive = connection.Sink as IDrive;
            return drive != null && this.IsRobotDrive(drive);
        }

        private void RemoveOptions(IEnumerable<IOptionDescription> currentOptions)
        {
            if (this.commandProvider != null)
            {
                foreach (var option in currentOptions)
                {
                    var command = commandProvider.GetCommand<IDeleteOptionCommand>();
                    command.Execute(option);
                }
            }
        }
    }
}
