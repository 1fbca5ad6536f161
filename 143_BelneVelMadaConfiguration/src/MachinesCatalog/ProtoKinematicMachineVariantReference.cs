/*
 * Represents one catalog variant of a machine. The constructor converts the variant's model values
 * to the UI enum types. Compatibility checks hand the stored variant information and a target to
 * VariantSelector. Creating a kinematic machine reloads the machine from the catalog by name,
 * reselects this variant by exact match and converts it with MachineCreator. It then stamps the
 * result with a catalog path and, when all three version parts exist, a combined version. The
 * catalog and its name are held only for that creation step.
 */
using Syritia.ObjectStore;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert;
using Landalia.MachineConfig;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Model;
using System;
using System.Text;
using SupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;

namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    internal class ProtoKinematicMachineVariantReference : IKinematicMachineVariantReference
    {
        private readonly IMachinesCatalog catalog;
        private readonly string catalogName;

        /// <summary>
        /// The owning machine reference is only stored here; its Name is read later when creating a
        /// machine and building the catalog path.
        /// </summary>
        public ProtoKinematicMachineVariantReference(MachineVariantInformation variantInformation,
                                                     ProtoKinematicMachineReference machine,
                                                     IMachinesCatalog catalog,
                                                     string catalogName)
        {
            Machine = machine;
            VariantInformation = variantInformation;
            this.catalog = catalog;
            this.catalogName = catalogName;

            ControllerGeneration = variantInformation.ControllerGeneration.ToControllerGenerationType();
            FirmwareType = variantInformation.FirmwareType.ToControllerFirmwareType();
            FirmwareVersion = variantInformation.FirmwareVersion;
            SupplyVoltage = variantInformation.SupplyVoltage.ToSupplyVoltage();
            // Orientation stays nullable, because a variant may not define one.
            Orientation = variantInformation.Orientation.ToMachineOrientation();
            VariantVersion = variantInformation.VariantVersion;
        }
        public IKinematicMachineReference Machine { get; }

        public ControllerGenerationType ControllerGeneration { get; }

        public ControllerFirmwareType FirmwareType { get; }

        public string FirmwareVersion { get; }

        public SupplyVoltage SupplyVoltage { get; }

        public MachineOrientation? Orientation { get; }

        public string VariantVersion { get; }

        public IKinematicMachine CreateKinematicMachine(IObjectStore objectStore)
        {
            // The component framework comes from the object store and is needed to build the
            // access rights manager passed to the converter.
            var syritiaComponentFramework = objectStore.GetService<ISyritiaComponentFramework>();
            var accessRightsManager = new AccessRightsManager(objectStore, syritiaComponentFramework);

            // The machine is fetched again from the catalog by name rather than taken from the
            // stored variant information.
            var machine = catalog.GetMachine(Machine.Name);

            var target = TargetIdentifier.For(
                VariantInformation.ControllerGeneration,
                VariantInformation.FirmwareType,
                VariantInformation.FirmwareVersion,
                VariantInformation.SupplyVoltage);
            // Exact match on this variant's own generation, firmware type, firmware version and
            // voltage; if the catalog no longer holds such a variant, null is returned and nothing
            // is converted.
            var variant = VariantSelector.GetVariant(machine, target, VariantSelectionMode.ExactMatch);

            if (variant == null)
            {
                return null;
            }

            var machineConverter = new Convert.MachineToKinematicMachine.MachineCreator(
                objectStore,
                catalog.FilesCatalog,
                accessRightsManager);

            // The converter receives machine information built from the freshly fetched machine
            // together with the reselected variant.
            var kinematicMachine = machineConverter.TransformKinematicMachine(machine.ToMachineInformation(), variant);

            // Persists a path such as "/Robots/M1" for catalog "Robots" and machine "M1".
            kinematicMachine.PersistOriginalCatalogPath(GetCatalogName());
            SetMachineVersion(machine, kinematicMachine, variant);
            return kinematicMachine;
        }

        // #WI-HS-325442
        // There are KMs, that have two variants, one for LCI and one for CI.
        // On the UI only one machine is shown.
        // Set the name of the KM (via catalog) always as default DIalg name.
        public IKinematicMachine CreateKinematicMachine(IObjectStore objectStore, string displayName)
        {
            // The overload without a name can return null, in which case no display name is set
            // and null is returned.
            var machine = CreateKinematicMachine(objectStore);
            if (machine != null)
            {
                // Replaces whatever name the converter assigned.
                machine.DisplayName = displayName;
            }

            return machine;
        }

        public bool IsCompatibleWith(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage, KinematicMachineSelectionMode selectionMode)
        {
            var target = TargetIdentifier.For(
                controllerGeneration.ToControllerGeneration(),
                firmwareType.ToFirmwareType(),
                firmwareVersion,
                supplyVoltage.ToModelSupplyVoltage());

            return IsCompatibleWith(target, selectionMode);
        }

        public bool IsCompatibleWith(IDeviceController controller)
        {
            var target = TargetIdentifier.For(
                controller.GetControllerGenerationType().ToControllerGeneration(),
                controller.GetControllerFirmwareType().ToFirmwareType(),
                controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());

            // A controller-based check always allows compatible variants, not only exact matches.
            return IsCompatibleWith(target, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Also read by the machine reference when computing compatibility indexes.
        /// </summary>
        internal MachineVariantInformation VariantInformation { get; }

        private bool IsCompatibleWith(TargetIdentifier target, KinematicMachineSelectionMode selectionMode)
        {
            return VariantSelector.IsCompatibleWith(
                VariantInformation,
                target,
                selectionMode.ToSelectionMode());
        }

        private string GetCatalogName()
        {
            var builder = new StringBuilder();

            builder.Append("/");
            builder.Append(catalogName);
            builder.Append("/");
            builder.Append(Machine.Name);

            return builder.ToString();
        }

        private void SetMachineVersion([NotNull] Machine machine, [NotNull] IKinematicMachine kinematicMachine, [NotNull] MachineVariant machineVariant)
        {
            var catalogVersion = catalog.CatalogInformation?.Version;
            // If any part is missing or blank, Version keeps whatever the converter set and no
            // catalog version is persisted.
            if (string.IsNullOrWhiteSpace(catalogVersion) || string.IsNullOrWhiteSpace(machine.MachineVersion) || string.IsNullOrWhiteSpace(machineVariant.VariantVersion))
            {
                return;
            }

            // Joins the three parts with dots, e.g. catalog "2", machine "3" and variant "1" give
            // 2.3.1. A catalog version such as "1.2" gives four parts. More than four parts, or
            // non-numeric parts, make the Version constructor throw.
            var criticalVersion = new Version(catalogVersion + "." + machine.MachineVersion + "." + machineVariant.VariantVersion);
            kinematicMachine.Version = criticalVersion;
            kinematicMachine.PersistOriginalCatalogVersion(criticalVersion);
        }
    }
}
