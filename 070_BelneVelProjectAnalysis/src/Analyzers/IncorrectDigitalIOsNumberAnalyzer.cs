/*
 * Checks a device controller's configured digital I/O count against the counts its firmware
 * supports, and reports an error when the count is not among them. Each supported count becomes a
 * solution whose state pairs the controller with that count. Choosing a solution first makes sure
 * the controller is not the active one, then runs the set-I/O-number command. Controllers without
 * a firmware version are skipped, since the supported counts are looked up by that version.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Properties;

namespace BelneVel.ProjectAnalysis.Analyzers
{
    using System;

    using AtomsServices.Commands;
    using AtomsServices.Interfaces;
    using AtomsServicesInterfaces;
    using Atoms;
    using Atoms.Device;
    using BelneVel.CoreUtil.DependencyInjection;

    public class IncorrectDigitalIOsNumberAnalyzer : AnalyzerBase<IDeviceController>
    {
        /// <summary>
        /// Holds the currently active controller; solving compares against it before changing the
        /// I/O count.
        /// </summary>
        private readonly IContext activeDeviceControllerContext;
        private readonly IAtomsServices atomsServices;
        private readonly Command setActiveDeviceControllerCommand;
        private readonly ISetDigitalInputsOutputsNumberToDeviceControllerCommand setControllerDigitaIOsNumberCommand;

        [InjectionConstructor]
        public IncorrectDigitalIOsNumberAnalyzer(IAtomsServices atomsServices,
                                                 ICommandProvider commandProvider,
                                                 IUIFramework2 uiFramework,
                                                 ISyritiaCommandManager commandManager)
        {
            this.atomsServices = atomsServices;
            activeDeviceControllerContext = uiFramework.GetContext("BelneVel.ActiveDeviceController");
            setActiveDeviceControllerCommand = commandManager.GetCommandInfo("BelneVel.ToolMediatorComponent.ActivateController").Command;
            setControllerDigitaIOsNumberCommand = commandProvider.GetCommand<ISetDigitalInputsOutputsNumberToDeviceControllerCommand>();
        }

        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController deviceController)
        {
            // With no firmware version there is nothing to look the supported counts up by, so no
            // result is produced.
            if (string.IsNullOrEmpty(deviceController.FirmwareVersion))
            {
                yield break;
            }

            // The count checked is the MaxCount of the resource keyed by the digital-inputs enum
            // name.
            int numberOfDigitalIOs = deviceController.Resources[PredefinedResourceList.DigitalInputs.ToString()].MaxCount;
            List<int> supportedIoNumbers = atomsServices.GetSupportedIoNumbers(deviceController, deviceController.FirmwareVersion).ToList();

            // A supported count yields nothing; e.g. a count of 16 against a supported list of 8,
            // 16 and 32 passes.
            if (supportedIoNumbers.Contains(numberOfDigitalIOs))
            {
                yield break;
            }

            string name = deviceController.DefaultName();
            // The id is built from the controller's default name, so each controller gets its own
            // result id.
            string id = name + "#IncorrectIoNumber";
            string message = string.Format(Resources.IncorrectNumberOfDigitalIOs, name);

            yield return AnalyzerResult.Error(this, id, message, CreateSolutions(deviceController, supportedIoNumbers));
        }

        private IEnumerable<Solution> CreateSolutions(IDeviceController deviceController, IEnumerable<int> supportedIoNumbers)
        {
            foreach (int ioNumber in supportedIoNumbers)
            {
                string solutionDescription = string.Format(Resources.SetIoNumber, ioNumber);
                KeyValuePair<IDeviceController, int> state = new KeyValuePair<IDeviceController, int>(deviceController, ioNumber);
                // Gives each solution a key that does not depend on the localized description,
                // e.g. "NumberOfDigitalIOs 16".
                string key = string.Format("NumberOfDigitalIOs {0}", ioNumber);

                yield return new Solution(solutionDescription, SolveProblem, state) { Key = key };
            }
        }

        /// <summary>
        /// Returns true at once when the given controller is not the active one. Otherwise it runs
        /// the activate-controller command with the active value, and succeeds only if the context
        /// is empty afterwards.
        /// </summary>
        private bool DeactivateDeviceController(IDeviceController currentDeviceController)
        {
            if (activeDeviceControllerContext.Value == null ||
                !Equals(activeDeviceControllerContext.Value, currentDeviceController))
            {
                return true;
            }

            setActiveDeviceControllerCommand.Execute(null, activeDeviceControllerContext.Value);

            return activeDeviceControllerContext.Value == null;
        }

        private bool SolveProblem(object keyValuePair)
        {
            KeyValuePair<IDeviceController, int> state = (KeyValuePair<IDeviceController, int>)keyValuePair;
            IDeviceController currentDeviceController = state.Key;
            int numberOfDigitalIOs = state.Value;

            // If the controller is still active, the change is abandoned and the solution reports
            // failure.
            if (!DeactivateDeviceController(currentDeviceController))
            {
                return false;
            }

            // The stored int is cast straight to the enum, so the supported numbers are taken as
            // that enum's underlying values.
            setControllerDigitaIOsNumberCommand.Execute(currentDeviceController, (DigitalInputOutputNumbersEnum)numberOfDigitalIOs);
            return true;
        }
    }
}
