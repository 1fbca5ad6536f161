/*
 * Adapts a proto-format machines catalog to the machines-catalog handler interface. GetMachines
 * yields one reference per product entry of each machine, so a machine sold under several product
 * infos appears several times. Each such reference lists the other entries' display names as
 * alternatives. All references share one image cache, which Dispose clears. Supply and files
 * catalogs are passed through from the underlying catalog.
 */
namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    using System.Collections.Generic;
    using System.Linq;
    using AtomsServices.DeviceControllerServices;
    using Convert;
    using Interfaces;
    using KrcTypes;
    using Landalia.MachineConfig.Catalogs;
    using Landalia.MachineConfig.Catalogs.Machines;
    using Landalia.MachineConfig.Catalogs.Supply;
    using Landalia.MachineConfig.Model;
    using SupplyVoltage = BelneVel.MadaConfiguration.KrcTypes.SupplyVoltage;

    internal sealed class MachinesCatalogHandler : IMachinesCatalogHandler
    {
        private readonly IMachinesCatalog catalog;
        private readonly string catalogName;
        /// <summary>
        /// Built from the catalog's files catalog and handed to every reference this handler
        /// creates, so images are decoded once per handler.
        /// </summary>
        private readonly MachineImageFilesCache imagesCache;

        public MachinesCatalogHandler(IMachinesCatalog catalog, string catalogName)
        {
            this.catalog = catalog;
            this.catalogName = catalogName;
            this.imagesCache = new MachineImageFilesCache(catalog.FilesCatalog);
        }

        public void Dispose()
        {
            imagesCache.Dispose();
        }

        /// <summary>
        /// The result is produced lazily, so each enumeration queries the catalog again and creates
        /// new reference objects. Machines with no extended product info yield a single reference,
        /// built from ProductInfo when present. Otherwise the reference carries only the machine's
        /// display name.
        /// </summary>
        public IEnumerable<IKinematicMachineReference> GetMachines()
        {
            foreach (var machineInformation in catalog.GetAllMachines())
            {
                if (machineInformation.ProductInfoExtended.Any())
                {
                    foreach (var machineProductInformation in machineInformation.ProductInfoExtended)
                    {
                        var productInformation = machineProductInformation.ToMachineProductInformation();
                        var kinematicMachineReference = new ProtoKinematicMachineReference(machineInformation, catalog, catalogName, imagesCache, productInformation);

                        SetAlternativeVariants(machineInformation, machineProductInformation, kinematicMachineReference);

                        yield return kinematicMachineReference;
                    }
                }
                else
                {
                    var productInformation = machineInformation.ProductInfo?.ToMachineProductInformation(machineInformation.DisplayName) ??
                                             new MachineProductInformation { DisplayName = machineInformation.DisplayName };

                    yield return new ProtoKinematicMachineReference(machineInformation, catalog, catalogName, imagesCache, productInformation);
                }
            }
        }

        private static void SetAlternativeVariants(MachineInformation machineInformation, MachineProductInfo productInformation, ProtoKinematicMachineReference kinematicMachineReference)
        {
            // Every entry not equal to the current one counts as an alternative. For example, with
            // entries A, B and C, the reference for B gets the display names of A and C. With a
            // single entry, nothing is set.
            var alternativeProductInfos = machineInformation.ProductInfoExtended.Where(info => !info.Equals(productInformation)).ToList();

            if (alternativeProductInfos.Any())
            {
                kinematicMachineReference.SetAlternativeDisplayNames(alternativeProductInfos.Select(machine => machine.DisplayName).ToArray());
            }
        }

        public IKinematicMachineReference GetMachine(string name)
        {
            var machine = catalog.GetMachine(name);
            if (machine != null)
            {
                // Uses the basic ProductInfo only, so the reference returned here carries no
                // alternative display names.
                return new ProtoKinematicMachineReference(machine.ToMachineInformation(), catalog, catalogName, imagesCache, machine.ProductInfo.ToMachineProductInformation());
            }

            return null;
        }

        public IKinematicMachineVariantReference GetMachineVariant(string name, ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage)
        {
            // Returns null for an unknown name. Otherwise the catalog is queried again through
            // GetMachine, and compatible variants are included in the selection.
            if (catalog.GetMachine(name) == null)
                return null;

            return this.GetMachine(name).GetVariant(controllerGeneration, firmwareType, firmwareVersion, supplyVoltage, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        public ISupplyCatalog SupplyCatalog => catalog.SupplyCatalog;

        public IFilesCatalog FilesCatalog => catalog.FilesCatalog;

        public MachineCatalogFormat CatalogFormat => MachineCatalogFormat.ProtoFormat;
    }
}
