/*
 * Reports an error for each device controller that has no firmware version, and offers one
 * solution per candidate version. The candidates are the versions already used by controllers of
 * the same generation in its parent cell, plus the latest version from the services, listed in
 * descending order and followed by one solution that carries no version. Applying a solution goes
 * through the set-controller-options command when it is registered, and otherwise assigns the
 * version directly. It succeeds only if the controller ends up with a version.
 */
namespace BelneVel.ProjectAnalysis.Analyzers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using AtomsServices;
    using AtomsServicesInterfaces;
    using Atoms;
    using Atoms.Device;
    using BelneVel.ProjectAnalysis.Ioc;

    using CoreUtil.ExtensionMethods;
    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;

    using Contracts;

    using Properties;

    public class NoFirmwareVersionAnalyzer : AnalyzerBase<IDeviceController>
    {
        private const string SetControllerOptionsCommandName = "BelneVel.SetControllerOptions";
        private readonly IAtomsServices atomsServices;
        /// <summary>
        /// Stays null when the command manager has no command of that name; SolveProblem then falls
        /// back to direct assignment.
        /// </summary>
        private readonly Command setControllerOptionsCommand;

        [InjectionConstructor]
        public NoFirmwareVersionAnalyzer(
            IAtomsServices atomsServices,
            ISyritiaCommandManager commandManager)
        {
            this.atomsServices = atomsServices;

            if (commandManager.Contains(SetControllerOptionsCommandName))
            {
                this.setControllerOptionsCommand = commandManager.GetCommandInfo(SetControllerOptionsCommandName).Command;
            }
        }

        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            if (!string.IsNullOrEmpty(controller.FirmwareVersion))
            {
                yield break;
            }

            string name = controller.DefaultName();
            string id = name + "#NoFirmwareVersions";
            string message = string.Format(Resources.NoFirmwareVersionSet, name);

            yield return AnalyzerResult.Error(this, id, message, this.CreateSolutions(controller));
        }

        /// <summary>
        /// Sets the version inside an OsTrans scope and calls EndUpdate before the scope is
        /// disposed.
        /// </summary>
        private static void UpdateFirmwareVersion(IDeviceController deviceController, string firmwareVersion)
        {
            using (OsTrans osTrans = new OsTrans(deviceController))
            {
                deviceController.FirmwareVersion = firmwareVersion;
                osTrans.EndUpdate();
            }
        }

        private IEnumerable<Solution> CreateSolutions(IDeviceController controller)
        {
            // A controller whose parent is not a cell gets no peer versions, only the latest one.
            ICell cell = controller.Parent as ICell;

            HashSet<string> relevantVersions = new HashSet<string>();

            // Take all versions already used by controllers of the same generation
            if (cell != null)
            {
                foreach (string version in
                    cell.DeviceControllers.Where(c => c.ControllerGeneration == controller.ControllerGeneration)
                        .Where(c => !string.IsNullOrEmpty(c.FirmwareVersion))
                        .Select(c => c.FirmwareVersion).Distinct())
                {
                    relevantVersions.Add(version);
                }
            }

            // Append the latest version
            string latestVersion = this.atomsServices.GetLatestVersion(controller);
            // An empty or null latest version adds no candidate, and one already listed is not
            // added twice.
            if (!string.IsNullOrEmpty(latestVersion) && !relevantVersions.Contains(latestVersion))
            {
                relevantVersions.Add(latestVersion);
            }

            // Sorted as plain strings, not as versions; e.g. "8.6" comes before "8.5.7".
            foreach (string firmwareVersion2 in relevantVersions.OrderByDescending(v => v))
            {
                string description = string.Format(Resources.SetFirmwareVersion, firmwareVersion2);
                KeyValuePair<IDeviceController, string> newState = new KeyValuePair<IDeviceController, string>(controller, firmwareVersion2);
                // The latest version gets the fixed key "LatestVersion", matched ignoring case;
                // every other version gets "Version " followed by the string.
                var key = string.Equals(latestVersion, firmwareVersion2, StringComparison.InvariantCultureIgnoreCase) ? "LatestVersion" : $"Version {firmwareVersion2}";

                yield return new Solution(description, this.SolveProblem, newState) { Key = key };

            }

            // Passes a null version. Its success depends on whether the options command leaves a
            // version set; without that command it assigns null and reports failure.
            yield return new Solution(Resources.SetOtherFirmwareVersion,
                                      this.SolveProblem,
                                      new KeyValuePair<IDeviceController, string>(controller, null));
        }

        private bool SolveProblem(object keyValuePair)
        {
            KeyValuePair<IDeviceController, string> state = (KeyValuePair<IDeviceController, string>)keyValuePair;

            IDeviceController currentController = state.Key;
            string firmwareVersion = state.Value;

            if (this.setControllerOptionsCommand != null)
            {
                setControllerOptionsCommand.Execute(null, currentController, false, firmwareVersion);
            }
            else
            {
                UpdateFirmwareVersion(currentController, firmwareVersion);
            }

            // Success is read back from the controller, not taken from the call that set it.
            return !string.IsNullOrEmpty(currentController.FirmwareVersion);
        }
    }
}
