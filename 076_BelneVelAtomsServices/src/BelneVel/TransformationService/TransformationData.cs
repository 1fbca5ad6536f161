/*
 * Collects the options for one code generation run: the controllers to process, named parameters,
 * three suppression flags and either a list of selected or a list of suppressed generator
 * extensions. Instances come only from ForControllers and are set up by chaining the fluent
 * methods, each of which changes this instance and returns it. Selecting and suppressing exclude
 * each other: once one list has an entry, adding to the other throws. Several shortcuts combine a
 * suppression with parameters written to the shared Parameters store.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;

namespace BelneVel.TransformationService
{
    public class TransformationData : ITransformationData
    {
        /// <summary>
        /// Extension full names; at most one of these two lists gains entries through
        /// SelectExtension and SuppressExtension.
        /// </summary>
        private List<string> selectedExtensions = new List<string>();
        private List<string> suppressedExtensions = new List<string>();

        // state that affects the whole code generation call
        private TransformationData([NotNull] IEnumerable<IDeviceController> controllers)
        {
            // Copies the controllers into a new list so later changes to the caller's sequence do
            // not alter this run; each instance gets its own empty parameter store.
            if (controllers == null)
                throw new ArgumentNullException(nameof(controllers));

            Controllers = new List<IDeviceController>(controllers);
            Parameters = new TransformationParameters();
        }

        /// <summary>
        /// Flags default to false and are changed only by the Suppress methods and their bool
        /// overloads.
        /// </summary>
        public bool ControllerActivationSuppressed { get; private set; }

        public bool PackageBuildingSuppressed { get; private set; }

        public bool RuleValidationSuppressed { get; private set; }

        public IReadOnlyList<string> SuppressedExtensions
        {
            get { return suppressedExtensions; }
            // The setter replaces the list with a copy of the given sequence.
            set { suppressedExtensions = new List<string>(value); }
        }

        public IReadOnlyList<string> SelectedExtensions
        {
            get { return selectedExtensions; }
            set { selectedExtensions = new List<string>(value); }
        }

        #region ITransformationData

        public ITransformationParameters Parameters { get; }
        /// <summary>
        /// Holds the copy made in the constructor and exposes it read-only.
        /// </summary>
        public IReadOnlyList<IDeviceController> Controllers { get; }

        #endregion

        /// <summary>
        /// The only way to create an instance, since the constructor is private; a null sequence
        /// throws ArgumentNullException.
        /// </summary>
        public static TransformationData ForControllers(IEnumerable<IDeviceController> controllers)
        {
            return new TransformationData(controllers);
        }

        /// <summary>
        /// Request to explicitly execute the generator with this name.
        /// </summary>
        /// <param name="extensionName">The extension's class full name.</param>
        /// <returns>The same instance</returns>
        public TransformationData SelectExtension([NotNull] string extensionName)
        {
            if (extensionName == null)
                throw new ArgumentNullException(nameof(extensionName));

            // Fails if any extension is already suppressed, so a run never mixes selection and
            // suppression; a name given twice is added twice.
            if (SuppressedExtensions.Any())
            {
                throw new InvalidOperationException("There were already suppressed extension added. You can only " +
                                                    "select or suppress extensions for on code generation run");
            }

            selectedExtensions.Add(extensionName);
            return this;
        }

        /// <summary>
        /// Each Select shortcut passes one fixed extension name to SelectExtension, so it throws in
        /// the same way when suppressions exist.
        /// </summary>
        public TransformationData SelectFieldBusCodeGeneration()
        {
            return SelectExtension("BelneVel.SignalConnection.XmlGeneration.XmlGenerationComponent");
        }

        public TransformationData SelectMachineDataCodeGeneration()
        {
            return SelectExtension("BelneVel.MadaConfiguration.MadaConfigurationComponent");
        }

        public TransformationData SelectProConOsCodeGeneration()
        {
            return SelectExtension("BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.ProConOsComponent");
        }

        public TransformationData SelectRoboTeamCodeGeneration()
        {
            return SelectExtension("BelneVel.RoboTeam.RoboTeamComponent");
        }

        public TransformationData SelectSafetyCodeGeneration()
        {
            return SelectExtension("BelneVel.SafetyConfig.WorkVisualImpl.SafetyExtensionWorkVisual");
        }

        public TransformationData SelectToolBaseCodeGeneration()
        {
            return SelectExtension("BelneVel.ToolBaseManagement.ToolBaseManagementComponent");
        }

        /// <summary>
        /// Sets the value of a custom parameter.
        /// </summary>
        /// <typeparam name="T">The parameter type</typeparam>
        /// <param name="parameterName">The name of the parameter to set its value.</param>
        /// <param name="value">The new value of the parameter.</param>
        /// <returns>
        /// The reference to the same instance to allow call chaining.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if <paramref name="parameterName"/> is <see langword="null"/>.
        /// </exception>
        public TransformationData SetParameter<T>([NotNull] string parameterName, T value)
        {
            if (parameterName == null)
                throw new ArgumentNullException(nameof(parameterName));

            // Stored in the shared parameter store, where names are matched without regard to case
            // and an existing value is overwritten.
            Parameters.Set(parameterName, value);
            return this;
        }

        public TransformationData SuppressControllerActivation(bool value)
        {
            ControllerActivationSuppressed = value;
            return this;
        }

        /// <summary>
        /// Parameterless overloads pass true; the bool overloads also allow clearing a flag again.
        /// </summary>
        public TransformationData SuppressControllerActivation()
        {
            return SuppressControllerActivation(true);
        }

        /// <summary>
        /// Request to skip a specific generator.
        /// </summary>
        /// <param name="extensionName">The extension's class full name.</param>
        /// <returns>The same instance</returns>
        public TransformationData SuppressExtension([NotNull] string extensionName)
        {
            if (extensionName == null)
                throw new ArgumentNullException(nameof(extensionName));

            // Mirror of the check in SelectExtension: suppression is refused once any extension is
            // selected.
            if (SelectedExtensions.Any())
            {
                throw new InvalidOperationException("There were already selected extension added. You can only " +
                                                    "select or suppress extensions for on code generation run");
            }

            // As with selection, there is no duplicate check, so repeating a name adds it twice.
            suppressedExtensions.Add(extensionName);

            return this;
        }

        public TransformationData SuppressFieldBusCodeGeneration()
        {
            // The extension is suppressed first, so if selections exist the call throws before any
            // of the three parameters is set.
            return SuppressExtension("BelneVel.SignalConnection.XmlGeneration.XmlGenerationComponent")
                .SetParameter("SuppressBusSynchronizationCheck", true)
                .SetParameter("Suppress.CFCore.xml", true)
                .SetParameter("Suppress.EAWaggonDriverConfig.xml", true);
        }

        public TransformationData SuppressFileDelete(bool value)
        {
            // Unlike the other suppressions, this option is stored in Parameters under the name
            // SuppressFileDelete rather than in a property.
            Parameters.Set("SuppressFileDelete", value);
            return this;
        }

        public TransformationData SuppressFileDelete()
        {
            return SuppressFileDelete(true);
        }

        public TransformationData SuppressMachineDataCodeGeneration()
        {
            // Suppresses two machine data extension names in one call.
            return SuppressExtension("BelneVel.MadaConfiguration.MadaConfigurationComponent")
                .SuppressExtension("BelneVel.MadaConfig.WorkVisualComponent");
        }

        public TransformationData SuppressPackageBuilding()
        {
            return SuppressPackageBuilding(true);
        }

        public TransformationData SuppressPackageBuilding(bool value)
        {
            PackageBuildingSuppressed = value;
            return this;
        }

        /// <summary>
        /// The remaining Suppress shortcuts each pass one fixed name to SuppressExtension.
        /// </summary>
        public TransformationData SuppressProConOsCodeGeneration()
        {
            return SuppressExtension("BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor.ProConOsComponent");
        }

        public TransformationData SuppressRoboTeamCodeGeneration()
        {
            return SuppressExtension("BelneVel.RoboTeam.RoboTeamComponent");
        }

        public TransformationData SuppressRuleValidation()
        {
            return SuppressRuleValidation(true);
        }

        public TransformationData SuppressRuleValidation(bool value)
        {
            RuleValidationSuppressed = value;
            return this;
        }

        public TransformationData SuppressSafetyCodeGeneration()
        {
            return SuppressExtension("BelneVel.SafetyConfig.WorkVisualImpl.SafetyExtensionWorkVisual");
        }

        public TransformationData SuppressToolBaseCodeGeneration()
        {
            return SuppressExtension("BelneVel.ToolBaseManagement.ToolBaseManagementComponent");
        }
    }
}
