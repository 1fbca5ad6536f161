/*
 * Wraps one catalog machine description as a kinematic machine reference. The constructor copies
 * its name, type and versions, then builds one variant wrapper per catalog variant, keyed by that
 * variant's identifier. Each lookup first turns either explicit controller parameters or a device
 * controller into a target identifier. VariantSelector then chooses among the raw catalog
 * variants, and its picks are mapped back to the prebuilt wrappers through the dictionary. Icons
 * and images are resolved by id through the shared image cache, and supported supply voltages are
 * computed on first read and kept.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert;
using Landalia.MachineConfig;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using SupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;

namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    internal class ProtoKinematicMachineReference : IKinematicMachineReference
    {
        [NotNull]
        private readonly MachineImageFilesCache imagesCache;
        [NotNull]
        private readonly MachineInformation machineInformation;
        /// <summary>
        /// Keyed by each catalog variant's GetIdentifier result; two variants with the same
        /// identifier make ToDictionary throw in the constructor. The values are the only wrapper
        /// instances that lookups return.
        /// </summary>
        [NotNull]
        private readonly Dictionary<MachineVariantIdentifier, ProtoKinematicMachineVariantReference> variantMapping;

        /// <summary>
        /// Null until SupportedSupplyVoltages is first read.
        /// </summary>
        private SupplyVoltage[] supportedSupplyVoltages;

        /// <summary>
        /// Chains with no product information, so DisplayName falls back to Name.
        /// </summary>
        public ProtoKinematicMachineReference(
            [NotNull] MachineInformation machineInformation,
            [NotNull] IMachinesCatalog catalog,
            [NotNull] string catalogName,
            [NotNull] MachineImageFilesCache imagesCache)
            : this(machineInformation, catalog, catalogName, imagesCache, null)
        {
        }

        public ProtoKinematicMachineReference(
            [NotNull] MachineInformation machineInformation,
            [NotNull] IMachinesCatalog catalog,
            [NotNull] string catalogName,
            [NotNull] MachineImageFilesCache imagesCache,
            [CanBeNull] MachineProductInformation productInformation)
        {
            this.machineInformation = machineInformation;
            this.imagesCache = imagesCache;

            ProductInformation = productInformation;
            Name = machineInformation.Name;
            Type = machineInformation.Type.ToKinematicTypeEnum();
            // A catalog without CatalogInformation leaves CatalogVersion null.
            CatalogVersion = catalog.CatalogInformation?.Version;
            MachineVersion = machineInformation.MachineVersion;

            // The wrapper constructor only stores this reference and reads nothing from it, so
            // passing this before Variants is assigned works.
            variantMapping = machineInformation.Variants.ToDictionary(
                v => v.GetIdentifier(),
                v => new ProtoKinematicMachineVariantReference(v, this, catalog, catalogName));

            // Follows the dictionary's enumeration order, and is fixed after construction.
            Variants = variantMapping.Values.Cast<IKinematicMachineVariantReference>().ToList();
        }
        /// <summary>
        /// Product display name when product information has one, otherwise the catalog machine
        /// name.
        /// </summary>
        public string DisplayName => ProductInformation?.DisplayName ?? Name;
        public string Name { get; }
        /// <summary>
        /// Null until SetAlternativeDisplayNames is called.
        /// </summary>
        public string[] AlternativeDisplayNames { get; private set; }
        public void SetAlternativeDisplayNames([NotNull] params string[] displayNames)
        {
            // Calling with no arguments stores an empty array; only an explicit null array throws.
            AlternativeDisplayNames = displayNames ?? throw new ArgumentNullException(nameof(displayNames));
        }

        public MachineProductInformation ProductInformation { get; }
        public KinematicTypeEnum Type { get; }
        /// <summary>
        /// The first read fills the field, and later reads return that same array.
        /// </summary>
        public SupplyVoltage[] SupportedSupplyVoltages => supportedSupplyVoltages ?? (supportedSupplyVoltages = GetSupportedSupplyVoltages());
        public string CatalogVersion { get; }
        public string MachineVersion { get; }
        public IList<IKinematicMachineVariantReference> Variants { get; }

        public T GetIcon<T>() where T : class
        {
            // No product metadata or no icon gives null; the cache decides what a file becomes for
            // the requested T.
            var icon = machineInformation.ProductMetadata?.Icon;
            if (icon != null)
            {
                return imagesCache.GetFile<T>(icon.Id);
            }

            return null;
        }

        public string GetIconId()
        {
            return machineInformation.ProductMetadata?.Icon?.Id;
        }

        public IList<T> GetImages<T>() where T : class
        {
            // Picks the first extended entry whose article number equals the product's, ignoring
            // case; with no product information the comparison is against null, which
            // string.Equals treats as equal only to a null article number.
            var extProductInfo = machineInformation.ProductInfoExtended
                .FirstOrDefault(info => string.Equals(ProductInformation?.ArticleNumber, info.ArticleNumber, StringComparison.InvariantCultureIgnoreCase));
            // Non-null extended images win even when the list is empty, so metadata images are
            // then not consulted.
            if(extProductInfo?.Images != null)
            {
                return extProductInfo.Images
                    .Select(i => imagesCache.GetFile<T>(i.Id)).ToList();
            }

            var imagesMetadata = machineInformation.ProductMetadata?.Images;
            if (imagesMetadata == null)
            {
                // Returns a fixed-size empty array rather than a list.
                return Array.Empty<T>();
            }

            return imagesMetadata
                .Select(f => imagesCache.GetFile<T>(f.Id))
                .ToList();
        }

        /// <summary>
        /// Converts the UI enum types to the model types before the shared private lookup.
        /// </summary>
        public IKinematicMachineVariantReference GetVariant(ControllerGenerationType controllerGeneration,
                                                            ControllerFirmwareType firmwareType,
                                                            string firmwareVersion,
                                                            SupplyVoltage supplyVoltage,
                                                            KinematicMachineSelectionMode selectionMode)
        {
            var target = TargetIdentifier.For(
                controllerGeneration.ToControllerGeneration(),
                firmwareType.ToFirmwareType(),
                firmwareVersion,
                supplyVoltage.ToModelSupplyVoltage());

            return GetVariant(target, selectionMode);
        }

        public IKinematicMachineVariantReference GetVariant(IDeviceController controller)
        {
            var target = TargetIdentifier.For(
                controller.GetControllerGenerationType().ToControllerGeneration(),
                controller.GetControllerFirmwareType().ToFirmwareType(),
                controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());

            // Controller-based overloads always allow compatible variants, not only exact matches.
            return GetVariant(target, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        public IList<IKinematicMachineVariantReference> GetVariants(ControllerGenerationType controllerGeneration,
                                                                    ControllerFirmwareType firmwareType,
                                                                    string firmwareVersion,
                                                                    SupplyVoltage supplyVoltage,
                                                                    KinematicMachineSelectionMode selectionMode)
        {
            var target = TargetIdentifier.For(
                controllerGeneration.ToControllerGeneration(),
                firmwareType.ToFirmwareType(),
                firmwareVersion,
                supplyVoltage.ToModelSupplyVoltage());
            return GetVariants(target, selectionMode);
        }

        public IList<IKinematicMachineVariantReference> GetVariants(IDeviceController controller)
        {
            var target = TargetIdentifier.For(
                controller.GetControllerGenerationType().ToControllerGeneration(),
                controller.GetControllerFirmwareType().ToFirmwareType(),
                controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());
            return GetVariants(target, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Throws InvalidOperationException when the variant does not belong to this machine.
        /// </summary>
        public int GetCompatibilityIndex(IKinematicMachineVariantReference variant,
                                         ControllerGenerationType controllerGeneration,
                                         ControllerFirmwareType firmwareType,
                                         string firmwareVersion,
                                         SupplyVoltage supplyVoltage)
        {
            var target = TargetIdentifier.For(
                controllerGeneration.ToControllerGeneration(),
                firmwareType.ToFirmwareType(),
                firmwareVersion,
                supplyVoltage.ToModelSupplyVoltage());

            return GetCompatibilityIndex(variant, target);
        }

        public int GetCompatibilityIndex(IKinematicMachineVariantReference variant, IDeviceController controller)
        {
            var target = TargetIdentifier.For(
                controller.GetControllerGenerationType().ToControllerGeneration(),
                controller.GetControllerFirmwareType().ToFirmwareType(),
                controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());
            return GetCompatibilityIndex(variant, target);
        }

        public override string ToString()
        {
            return Name + ", DisplayName = " + (DisplayName ?? "N/A");
        }

        private bool IsVoltageRangeMachine()
        {
            // A machine whose single variant is rated 380 V is treated as covering a whole voltage
            // range.
            return Variants?.Count == 1 && Variants.First().SupplyVoltage == SupplyVoltage.SV380;
        }

        private SupplyVoltage[] GetSupportedSupplyVoltages()
        {
            if (IsVoltageRangeMachine())
            {
                // For example, a machine with only a 380 V variant reports 380, 400, 440 and 480
                // V.
                return new SupplyVoltage[]
                {
                    SupplyVoltage.SV380,
                    SupplyVoltage.SV400,
                    SupplyVoltage.SV440,
                    SupplyVoltage.SV480
                };
            }

            // Otherwise one entry per variant in Variants order; two variants with the same
            // voltage produce a repeated entry.
            return Variants.Select(x => x.SupplyVoltage).ToArray();
        }

        private int GetCompatibilityIndex(IKinematicMachineVariantReference variant, TargetIdentifier target)
        {
            // The identifier is rebuilt from the variant's public properties, including its
            // machine's name, so a variant from a machine with another name misses the lookup.
            var identifier = new MachineVariantIdentifier(
                variant.Machine.Name,
                variant.ControllerGeneration.ToControllerGeneration(),
                variant.FirmwareType.ToFirmwareType(),
                variant.FirmwareVersion,
                variant.SupplyVoltage.ToModelSupplyVoltage());

            if (!variantMapping.TryGetValue(identifier, out ProtoKinematicMachineVariantReference variantInformation))
            {
                throw new InvalidOperationException("The specified variant is not part of this machine.");
            }

            // Scores the stored catalog variant, not the passed reference, against the target.
            return VariantSelector.GetCompatibilityIndex(machineInformation, variantInformation.VariantInformation, target);
        }

        private IKinematicMachineVariantReference GetVariant(TargetIdentifier target,
                                                             KinematicMachineSelectionMode selectionMode)
        {
            var variant = VariantSelector.GetVariant(
                machineInformation,
                target,
                selectionMode.ToSelectionMode());

            if (variant != null)
            {
                // Maps the chosen catalog variant back to the wrapper built in the constructor, so
                // callers always get that same instance.
                return variantMapping[variant.GetIdentifier()];
            }

            return null;
        }

        private IList<IKinematicMachineVariantReference> GetVariants(TargetIdentifier target,
                                                                     KinematicMachineSelectionMode selectionMode)
        {
            // Unlike GetVariant, only the variant list is handed to the selector, not the whole
            // machine information.
            var variantList = VariantSelector.GetVariants(machineInformation.Variants, target, selectionMode.ToSelectionMode());

            // Keeps the selector's order.
            return variantList.Select(v => variantMapping[v.GetIdentifier()]).ToList<IKinematicMachineVariantReference>();
        }
    }
}
