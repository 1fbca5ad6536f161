/*
 * Reports an error for each of two safety options, safe operation and safe range monitoring, that
 * a controller carries next to a main kinematic, and offers two fixes per error: remove the robot
 * or remove the option. Analyze screens controllers by firmware and robot kind through the
 * injected machine data service. It then looks each option up with GetOption and builds the fixes
 * with ComputeSolutionsForWrongOption. The error message and the fix labels both come from one
 * resource accessor, which is created lazily.
 */
using System;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using System.Collections.Generic;
using BelneVel.Common.ResourceAccess;
using BelneVel.SafetyConfig.MachineData;

namespace BelneVel.SafetyConfig.Analyzers
{
    public class CustomerKinematicAnalyzer : AnalyzerBase<IDeviceController>
    {
        #region Constants

        /// <summary>
        /// Identifiers are matched without regard to case, so an option stored as "safeoperation"
        /// on the controller also counts.
        /// </summary>
        private const string SafeOperationOptionId = "SafeOperation";
        private const string SafeRangeMonitoringOptionId = "SafeRangeMonitoring";

        #endregion Constants

        private IIndexedResourceAccessor safetyWorkVisualResources;

        private readonly ISafetyMachineDataService safetyMachineDataService;
        
        /// <summary>
        /// Created on first read and reused after that; nothing else in this class assigns the
        /// field.
        /// </summary>
        private IIndexedResourceAccessor SafetyWorkVisualResources
        {
            get
            {
                return this.safetyWorkVisualResources ?? (this.safetyWorkVisualResources = new FrameworkResourceAccessor("SafetyConfigWorkVisual"));
            }
        }

        #region Constructors
        
        public CustomerKinematicAnalyzer(ISafetyMachineDataService safetyMachineDataService)
        {
            // Checked here rather than in Analyze, because Analyze is an iterator whose body would
            // only run, and fail, once its results are enumerated.
            if (safetyMachineDataService == null)
            {
                throw new ArgumentNullException(nameof(safetyMachineDataService));
            }

            this.safetyMachineDataService = safetyMachineDataService;
        }

        #endregion Constructors       

        #region Overrides of AnalyzerBase<IDeviceController>

        /// <summary>
        /// Controllers with firmware 8.6 or later are skipped. Null or empty firmware is analysed, while an
        /// unparsable string throws.
        /// </summary>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController controller)
        {
            // Version compares numerically: "8.5.3" is analysed, "8.6" is equal and skipped, and
            // "10.0" is skipped as well, although it would sort before "8.6" as text.
            if (!string.IsNullOrEmpty(controller.FirmwareVersion) && new Version(controller.FirmwareVersion) >= new Version("8.6"))
            {
                yield break;
            }

            var robot = safetyMachineDataService.GetMainKinematic(controller);

            // Only a main kinematic that is not a Landalia robot is checked for the two safety
            // options.
            if (robot != null && !safetyMachineDataService.HasLandaliaRobot(controller))
            {
                // The list fixes the order of results: safe operation first, then safe range
                // monitoring.
                var options = new List<string>{ SafeOperationOptionId, SafeRangeMonitoringOptionId } ;
                foreach (var option in options)
                {
                    var unsupportedOption = GetOption(controller, option);

                    if (unsupportedOption != null)
                    {
                        // Both options share one result id per robot, so a robot named R1 that
                        // carries both yields two errors, each identified as
                        // R1#SafetyOptionNotSupported; the message arguments are robot, controller
                        // and the identifier as spelled on the controller.
                        yield return
                            AnalyzerResult.Error(this,
                                robot.Name + "#SafetyOptionNotSupported",
                                SafetyWorkVisualResources.GetString(null, "SafetyOptionNotSupported", robot.DisplayName, controller.DisplayName, unsupportedOption.Identifier),
                                ComputeSolutionsForWrongOption(robot, unsupportedOption));
                    }
                }

            }
        }

        private static IOptionDescription GetOption(IDeviceController deviceController, string identifier)
        {
            // Returns the first option whose identifier equals the given one under invariant,
            // case-insensitive comparison, or null when none does.
            return deviceController.Options.FirstOrDefault(option => string.Compare(identifier, option.Identifier, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        private Solution[] ComputeSolutionsForWrongOption(IKinematicMachine machine, IOptionDescription unsupportedOption)
        {
            var res = new List<Solution>();
            // Each fix action takes an object and acts only when it has the expected type;
            // otherwise it returns false and changes nothing.
            var sol = new Solution(this.SafetyWorkVisualResources.GetString(null, "RemoveMachine", machine.DisplayName), m => {

                var mach = m as IKinematicMachine;
                if (mach == null)
                {
                    return false;
                }

                // Remove runs inside the OsTrans scope and EndUpdate is called only after Remove
                // returns; if Remove throws, the handler is still disposed but EndUpdate is
                // skipped.
                using (var transactionHandler = new OsTrans(mach))
                {
                    mach.Remove();
                    transactionHandler.EndUpdate();
                }

                return true;
            }, machine);
            res.Add(sol);

            // Same pattern as the robot fix, applied to the option description passed in.
            sol = new Solution(this.SafetyWorkVisualResources.GetString(null, "RemoveSafetyOption", unsupportedOption.Identifier), o => {

                var option = o as IOptionDescription;
                if (option == null)
                {
                    return false;
                }

                using (var transactionHandler = new OsTrans(option))
                {
                    option.Remove();
                    transactionHandler.EndUpdate();
                }

                return true;
            }, unsupportedOption);
            res.Add(sol);

            return res.ToArray();
        }

        #endregion Overrides of AnalyzerBase<IDeviceController>
    }
}
