using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using Landalia.MachineConfig;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert;
using BelneVel.MadaConfiguration.ViewModel;
using SupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;
using ConversionExtensions = BelneVel.MadaConfiguration.MachinesCatalog.Convert.ConvertExtensions;

namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    /// <summary>
    ///  Reference class for a specific kinematic machine.
    /// </summary>
    public class OsKinematicMachineReference : IKinematicMachineReference
    {
        #region Fields

        private readonly IKinematicMachine kinematicMachine;

        private readonly Lazy<KinematicTypeEnum> lazyGetType;
        private readonly Lazy<MachineProductInformation> lazySlowProductInfo;
        private readonly IKinematicMachineVariantReference kinematicMachineAsVariant;

        #endregion Fields

        public OsKinematicMachineReference(IKinematicMachine kinematicMachine)
        {
            this.kinematicMachine = kinematicMachine;
            // The machine is its own single variant.
            this.kinematicMachineAsVariant = new OsKinematicMachineVariantReference(this, kinematicMachine);
            this.Variants = new List<IKinematicMachineVariantReference> { this.kinematicMachineAsVariant };
            this.lazyGetType = new Lazy<KinematicTypeEnum>(() => kinematicMachine.KinematikType);
            this.lazySlowProductInfo = new Lazy<MachineProductInformation>(kinematicMachine.GetMachineProductInformation);
            this.AlternativeDisplayNames = new string[0];
        }

        #region Properties

        /// <summary>
        /// Product information used when searching for this machine.
        /// </summary>
        /// <remarks>
        /// For older machines without product information embedded in the
        /// .vm file this is an approximation computed colleting the product information
        /// of the machine variants.
        /// </remarks>
        public MachineProductInformation ProductInformation
        {
            // The value is computed on first access and then cached for the life of this
            // reference, so later changes to the machine are not reflected.
            get { return this.lazySlowProductInfo.Value; }
        }

        /// <summary>
        /// Name of the machine. This is a unique identifier for the machine and can correlate to a vm filename.
        /// </summary>
        public string Name
        {
            get { return this.kinematicMachine.GetName(); }
        }

        /// <summary>
        /// Display name of the machine.
        /// </summary>
        public string DisplayName
        {
            get { return this.kinematicMachine.DisplayName; }
        }

        public string[] AlternativeDisplayNames { get; private set; }

        /// <summary>
        /// Type of the machine.
        /// </summary>
        public KinematicTypeEnum Type
        {
            get { return this.lazyGetType.Value; }
        }

        /// <summary>
        /// Supported supply voltages of the machine.
        /// </summary>
        public SupplyVoltage[] SupportedSupplyVoltages
        {
            // Built fresh on every call from the variant list; duplicate voltages are removed, so
            // two variants at the same voltage yield one entry.
            get { return this.Variants.Select(x => x.SupplyVoltage).Distinct().ToArray(); }
        }

        /// <summary>
        /// Machine version.
        /// </summary>
        public string MachineVersion
        {
            // This reference never reports a machine version; callers must accept null.
            get { return null; }
        }

        /// <summary>
        /// Catalog version.
        /// </summary>
        public string CatalogVersion
        {
            // Reports the catalog version the machine was originally created with, as text.
            get { return this.kinematicMachine.GetOriginalCatalogVersion().ToString(); }
        }

        public IList<IKinematicMachineVariantReference> Variants { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets an icon for the specific kinematic machine requested by generic type 
        /// T from the VMPicture database.
        /// </summary>
        /// <typeparam name="T">Type of the icon to get, must be
        /// <see cref="T:System.Drawing.Icon"/> or
        /// <see cref="T:System.Windows.Media.ImageSource"/>.</typeparam>
        public T GetIcon<T>() where T : class
        {
            // A machine without an icon yields null for every requested type.
            var mada = this.kinematicMachine.GetIcon();
            if (mada == null)
            {
                return default(T);
            }

            // Only the two listed types are served; any other T falls through to null rather than
            // throwing.
            if (typeof(T) == typeof(System.Drawing.Icon))
            {
                // The stored icon instance itself is returned, so callers should not dispose it.
                return (T) (object) mada;
            }

            if (typeof(T) == typeof(ImageSource))
            {
                // Converted on every call, so repeated requests produce separate image objects.
                return (T) (object) mada.ToBitmap().ToBitmapSource();
            }

            return default(T);
        }

        public string GetIconId()
        {
            return DefaultImageAttribute.GetName(this.kinematicMachine);
        }

        public IList<T> GetImages<T>() where T : class
        {
            // Always empty; this reference has no image list to offer.
            return Array.Empty<T>();
        }

        /// <summary>
        /// Gets a variant of this kinematic machine that is compatible with the specified controller information.
        /// </summary>
        /// <param name="controllerGeneration">The controller generation the new kinematic machine variant needs to be compatible with.</param>
        /// <param name="firmwareType">The controller firmware the new kinematic machine variant needs to be compatible with.</param>
        /// <param name="firmwareVersion">The controller firmware version the new kinematic machine variant needs to be compatible with.</param>
        /// <param name="supplyVoltage">The supply voltage the new kinematic machine variant needs to be compatible with.</param>
        /// <param name="selectionMode">The kinematic machine selection mode for the returned variant.</param>
        /// <returns>The kinematic machine variant or null if no compatible variant exists.</returns>
        public IKinematicMachineVariantReference GetVariant(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage, KinematicMachineSelectionMode selectionMode)
        {
            // All public overloads convert their arguments into one target description so that the
            // private selection logic has a single code path.
            var target = TargetIdentifier.For(controllerGeneration.ToControllerGeneration(), firmwareType.ToFirmwareType(), firmwareVersion, supplyVoltage.ToModelSupplyVoltage());
            return GetVariant(target, selectionMode);
        }

        /// <summary>
        /// Gets a variant of this kinematic machine that is compatible with the specified controller.
        /// </summary>
        /// <param name="controller">The controller for which a kinematic machine information is needed.</param>
        /// <returns>The kinematic machine variant or null if no compatible variant exists.</returns>
        public IKinematicMachineVariantReference GetVariant(IDeviceController controller)
        {
            var target = TargetIdentifier.For(controller.GetControllerGenerationType().ToControllerGeneration(), controller.GetControllerFirmwareType().ToFirmwareType(), controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());
            // Controller-based lookups always use the inclusive selection mode, so compatible
            // variants are accepted and not only exact matches.
            return GetVariant(target, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets an enumeration of the variants of this kinematic machine that are compatible with the
        /// specified controller information.
        /// </summary>
        /// <param name="controllerGeneration">The controller generation for which a kinematic machine variants are needed.</param>
        /// <param name="firmwareType">The controller firmware for which a kinematic machine variants are needed.</param>
        /// <param name="firmwareVersion">The controller firmware version for which a kinematic machine variants are needed.</param>
        /// <param name="supplyVoltage">The supply voltage for which the kinematic machine variants are needed.</param>
        /// <param name="selectionMode">The kinematic machine selection mode for the returned variants.</param>
        /// <returns>An enumeration of the kinematic machine variants compatible with the specified controller or null if no compatible variants exist.</returns>
        public IList<IKinematicMachineVariantReference> GetVariants(ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage, KinematicMachineSelectionMode selectionMode)
        {
            var target = TargetIdentifier.For(controllerGeneration.ToControllerGeneration(), firmwareType.ToFirmwareType(), firmwareVersion, supplyVoltage.ToModelSupplyVoltage());
            return GetVariants(target, selectionMode);
        }

        /// <summary>
        /// Gets an enumeration of the variants of this kinematic machine that are compatible with the
        /// specified controller.
        /// </summary>
        /// <param name="controller">The controller for which kinematic machine variants are needed.</param>
        /// <returns>An enumeration of the kinematic machine variants compatible with the specified controller or null if no compatible variants exist.</returns>
        public IList<IKinematicMachineVariantReference> GetVariants(IDeviceController controller)
        {
            var target = TargetIdentifier.For(controller.GetControllerGenerationType().ToControllerGeneration(), controller.GetControllerFirmwareType().ToFirmwareType(), controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());
            return GetVariants(target, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        /// <summary>
        /// Gets an integer that represents the compatibility index of the specified kinematic machine variant
        /// with the controller information.
        /// </summary>
        /// <param name="variant">The variant to query the compatibilty index for.</param>
        /// <param name="controllerGeneration">The controller generation with which the machine needs to be compatible.</param>
        /// <param name="firmwareType">The controller firmware with which the machine needs to be compatible.</param>
        /// <param name="firmwareVersion">The controller firmware version with which the machine needs to be compatible.</param>
        /// <param name="supplyVoltage">The supply voltage with which the machine needs to be compatible.</param>
        /// <returns>
        /// An integer that determines the compatibility of the specified variant with a controller.
        /// The returned number is an arbitrary number. Lower numbers denote better compatibility.
        /// A negative return value denotes incompatibility. For instance, the better compatibility
        /// match could use a larger brake vector than another match.
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">The specified variant is not part of this machine.</exception>
        public int GetCompatibilityIndex(IKinematicMachineVariantReference variant, ControllerGenerationType controllerGeneration,
                                         ControllerFirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage)
        {
            var target = TargetIdentifier.For(controllerGeneration.ToControllerGeneration(), firmwareType.ToFirmwareType(), firmwareVersion, supplyVoltage.ToModelSupplyVoltage());
            return GetCompatibilityIndex(variant, target);
        }

        /// <summary>
        /// Gets an integer that represents the compatibility index of the specified kinematic machine variant
        /// with the controller.
        /// </summary>
        /// <param name="variant">The variant to query the compatibilty index for.</param>
        /// <param name="controller">The controller with which the machine needs to be compatible.</param>
        /// <returns>
        /// An integer that determines the compatibility of the specified variant with a controller.
        /// The returned number is an arbitrary number. Lower numbers denote better compatibility.
        /// A negative return value denotes incompatibility. For instance, the better compatibility
        /// match could use a larger brake vector than another match.
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">The specified variant is not part of this machine.</exception>
        public int GetCompatibilityIndex(IKinematicMachineVariantReference variant, IDeviceController controller)
        {
            var target = TargetIdentifier.For(controller.GetControllerGenerationType().ToControllerGeneration(), controller.GetControllerFirmwareType().ToFirmwareType(), controller.FirmwareVersion,
                controller.GetVoltage().ToModelSupplyVoltage());
            return GetCompatibilityIndex(variant, target);
        }

        public void SetAlternativeDisplayNames([NotNull] params string[] displayNames)
        {
            // Null is rejected, but an empty array is kept as given, which clears the alternative
            // names.
            this.AlternativeDisplayNames = displayNames ?? throw new ArgumentNullException(nameof(displayNames));
        }

        #endregion Methods

        #region private Methods

        private IKinematicMachineVariantReference GetVariant(TargetIdentifier target, KinematicMachineSelectionMode selectionMode)
        {
            // The machine acts as its own single variant, so the check is made against the
            // machine's own variant information.
            if (!VariantSelector.IsCompatibleWith(kinematicMachine.GetVariantInformation(), target, selectionMode.ToSelectionMode()))
            {
                // An incompatible machine is still offered when it does not depend on the
                // controller, because such a machine fits any target.
                if (!ElementVersionCheck.IsControllerIndependent(this.kinematicMachine))
                {
                    // Null, not an exception, is the agreed signal that nothing fits.
                    return null;
                }
                return this.kinematicMachineAsVariant;
            }

            // Both successful paths return the same single variant object.
            return this.kinematicMachineAsVariant;
        }

        /// <summary>
        /// The result holds at most one element, since there is only one variant; it is null rather
        /// than empty when nothing fits.
        /// </summary>
        private IList<IKinematicMachineVariantReference> GetVariants(TargetIdentifier target, KinematicMachineSelectionMode selectionMode)
        {
            var variant = GetVariant(target, selectionMode);
            if (variant == null)
            {
                // Null is passed on here instead of an empty list, so callers must check for null
                // before enumerating.
                return null;
            }

            // A new list is created on each call, so callers may modify it without affecting this
            // reference.
            return new List<IKinematicMachineVariantReference> { variant };
        }

        private int GetCompatibilityIndex(IKinematicMachineVariantReference variant, TargetIdentifier target)
        {
            // Only variants of this concrete type carry the machine data needed for the check; any
            // other implementation is treated as foreign.
            if (variant is OsKinematicMachineVariantReference kmevr)
            {
                // The default selection mode is used here rather than the caller's, so the index
                // reflects the stricter default rule.
                if (!VariantSelector.IsCompatibleWith(kmevr.KinematicMachine.GetVariantInformation(), target, default(VariantSelectionMode)))
                {
                    // The index is binary: -1 for incompatible and 0 for compatible, with no finer
                    // ranking between matches.
                    return -1;
                }
                return 0;
            }

            // The variant is not checked to belong to this particular machine; any variant of this
            // type is accepted.
            throw new InvalidOperationException("The specified variant is not part of this machine.");
        }

        #endregion private Methods
    }
}
