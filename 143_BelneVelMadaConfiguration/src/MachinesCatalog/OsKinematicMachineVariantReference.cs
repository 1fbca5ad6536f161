using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using Syritia.ObjectStore;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.KinematicMachine;
using Landalia.MachineConfig;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert;
using SupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;
using ConversionExtensions = BelneVel.MadaConfiguration.MachinesCatalog.Convert.ConvertExtensions;

namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    /// <summary>
    ///  Reference class for a variant of a kinematic machine.
    /// </summary>
    public class OsKinematicMachineVariantReference : IKinematicMachineVariantReference
    {
        #region Fields

        private readonly MachineVariantInformation variantInfo;

        #endregion Fields

        /// <summary>
        /// The variant wraps the same machine object as its parent reference instead of a separate
        /// copy.
        /// </summary>
        public OsKinematicMachineVariantReference(OsKinematicMachineReference machine, IKinematicMachine kinematicMachine)
        {
            this.KinematicMachine = kinematicMachine;
            // Variant information is read once here and cached, so later changes to the machine do
            // not change this variant's properties.
            this.variantInfo = kinematicMachine.GetVariantInformation();
            this.Machine = machine;
        }

        #region Properties

        /// <summary>
        /// Gets the reference to the kinematic machine type this variant
        /// belongs to.
        /// </summary>
        public IKinematicMachineReference Machine { get; }

        /// <summary>
        /// Gets the controller generation the kinematic machine was built for.
        /// </summary>
        public ControllerGenerationType ControllerGeneration
        {
            get
            {
                return variantInfo.ControllerGeneration.ToControllerGenerationType();
            }
        }

        /// <summary>
        /// Gets the controller firmware the kinematic machine was built for.
        /// </summary>
        public ControllerFirmwareType FirmwareType
        {
            get
            {
                return variantInfo.FirmwareType.ToControllerFirmwareType();
            }
        }

        /// <summary>
        /// Gets the controller firmware version number the kinematic machine was built for.
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                return variantInfo.FirmwareVersion;
            }
        }

        /// <summary>
        /// Gets the voltage the kinematic machine was built for.
        /// </summary>
        public SupplyVoltage SupplyVoltage
        {
            get
            {
                return variantInfo.SupplyVoltage.ToSupplyVoltage();
            }
        }

        /// <summary>
        /// Gets the orientation the kinematic machine was built for. Returns null if none have been specified.
        /// </summary>
        public MachineOrientation? Orientation
        {
            get
            {
                // Null when the variant specifies no orientation, as the property summary states.
                return variantInfo.Orientation.ToMachineOrientation();
            }
        }

        /// <summary>
        /// Gets the kinematic machine variant version.
        /// </summary>
        public string VariantVersion
        {
            get
            {
                return variantInfo.VariantVersion;
            }
        }

        #endregion Properties

        #region internal Methods

        internal IKinematicMachine KinematicMachine { get; }

        #endregion internal Methods

        #region Methods

        public IKinematicMachine CreateKinematicMachine(IObjectStore objectStore)
        {
            // No new machine is created and the object store is not used; every call returns the
            // same instance held by this variant.
            return KinematicMachine;
        }

        public IKinematicMachine CreateKinematicMachine(IObjectStore objectStore, string displayName)
        {
            // The display name is set on that shared instance, so renaming here also renames the
            // machine that this variant and its parent reference expose.
            var result = CreateKinematicMachine(objectStore);

            result.DisplayName = displayName;

            return result;
        }

        /// <summary>
        /// Indicates whether or not this variant is compatible with the specified controller information.
        /// </summary>
        /// <param name="controllerGeneration">The controller generation for which a kinematic machine variant needs to be compatible with.</param>
        /// <param name="firmwareType">The controller firmware for which a kinematic machine variant needs to be compatible with.</param>
        /// <param name="firmwareVersion">The controller firmware version for which a kinematic machine variant needs to be compatible with.</param>
        /// <param name="supplyVoltage">The supply voltage for which a kinematic machine variant needs to be compatible with.</param>
        /// <param name="selectionMode">The kinematic machine selection mode for the returned variant.</param>
        /// <returns>True, if the variant is compatible.</returns>
        public bool IsCompatibleWith(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion
                                     , SupplyVoltage supplyVoltage,
                                     KinematicMachineSelectionMode selectionMode)
        {
            var target = TargetIdentifier.For(controllerGeneration.ToControllerGeneration(), firmwareType.ToFirmwareType(), firmwareVersion, supplyVoltage.ToModelSupplyVoltage());
            return IsCompatibleWith(target, selectionMode);
        }

        /// <summary>
        /// Indicates whether or not this variant is compatible with the specified controller.
        /// </summary>
        /// <param name="controller">The controller for which a kinematic machine variant needs to be compatible.</param>
        /// <returns>True, if the variant is compatible.</returns>
        public bool IsCompatibleWith(IDeviceController controller)
        {
            var controllerTarget = TargetIdentifier.For(controller.GetControllerGenerationType().ToControllerGeneration(),
                controller.GetControllerFirmwareType().ToFirmwareType(), controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());
            // Controller checks always use the inclusive selection mode, so variants that are only
            // compatible still pass and not only exact matches.
            return IsCompatibleWith(controllerTarget, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        private bool IsCompatibleWith(TargetIdentifier target, KinematicMachineSelectionMode selectionMode)
        {
            // The result depends only on the cached variant information, not on the live machine
            // object.
            return VariantSelector.IsCompatibleWith(this.variantInfo, target, selectionMode.ToSelectionMode());
        }

        #endregion Methods
    }
}
