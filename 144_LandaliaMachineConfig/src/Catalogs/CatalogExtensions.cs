/*
 * Helpers that count variants, copy one catalog's content into a builder, and attach resource
 * files to variants. The merge overloads chain together. The machines merge first copies its files
 * catalog into the builder's FilesCatalogBuilder, then copies version and metadata, then cloned
 * machines, and finally hands its supply catalog to the supply merge. ToMachineWithResources
 * rebuilds each variant of a cloned machine through ToVariantWithResources, which packs the files
 * referenced by the variant and by the machine information into the variant's own resources.
 */
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Catalogs.Motors;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Catalogs
{
    public static class CatalogExtensions
    {
        /// <summary>
        /// Name of the metadata entry that FilesCatalogBuilder writes at the top of its folder and
        /// that FilesCatalog searches for, ignoring case, when reading an archive.
        /// </summary>
        public const string CatalogMetadataFileName = "CatalogMetadata.xml";

        /// <summary>
        /// Loads every machine by name and then flattens their variants, so each machine in the
        /// catalog is fetched in full.
        /// </summary>
        public static IEnumerable<MachineVariant> GetAllVariants(this IMachinesCatalog catalog)
        {
            return catalog.GetAllMachines().Select(info => catalog.GetMachine(info.Name)).GetAllVariants();
        }

        /// <summary>
        /// Counts from the summary MachineInformation entries without loading any machine, unlike
        /// GetAllVariants.
        /// </summary>
        public static int GetVariantCount(this IMachinesCatalog catalog)
        {
            return catalog.GetAllMachines().Sum(machineInformation => machineInformation.Variants.Count);
        }

        public static int GetVariantCount(this ISupplyCatalog catalog)
        {
            return catalog.GetSupplies().Sum(supply => supply.Variants.Count);
        }

        /// <summary>
        /// Each file is added with a callback rather than its bytes, because the builder's Add
        /// opens the stream twice, once for the id and once to copy it. The lambda captures the
        /// per-iteration file, so each callback opens its own id.
        /// </summary>
        public static void MergeFromExistingCatalog(this IFilesCatalogBuilder builder, IFilesCatalog catalog)
        {
            builder.CatalogVersion = catalog.CatalogInformation?.Version;
            foreach (var file in catalog.GetAllFiles())
            {
                builder.Add(file.Name, () => catalog.Open(file.Id));
            }
        }

        public static void MergeFromExistingCatalog(this ISupplyCatalogBuilder builder, ISupplyCatalog catalog)
        {
            // Only this overload returns early on a null catalog, so a machines catalog without a
            // supply catalog still merges.
            if (catalog == null)
                return;
            builder.CatalogVersion = catalog.CatalogInformation?.Version;
            foreach (var supply in catalog.GetSupplies())
            {
                builder.AddOrUpdate(supply);
            }
        }

        public static void MergeFromExistingCatalog(this IMotorsCatalogBuilder builder, IMotorsCatalog catalog)
        {
            builder.CatalogVersion = catalog.CatalogInformation?.Version;
            var motorIds = catalog.GetAllMotors().Select(i => catalog.GetMotor(i.MotorId));
            foreach (var motor in motorIds)
            {
                builder.AddOrUpdate(motor.Clone());
            }
        }

        public static void MergeFromExistingCatalog(this IMachinesCatalogBuilder builder, IMachinesCatalog catalog)
        {
            builder.FilesCatalogBuilder.MergeFromExistingCatalog(catalog.FilesCatalog);
            builder.CatalogVersion = catalog.CatalogInformation?.Version;
            // Incoming metadata entries overwrite same-key entries already in the builder instead
            // of failing on duplicates.
            if (catalog.CatalogInformation?.MetaData != null)
            {
                foreach (var pair in catalog.CatalogInformation.MetaData)
                {
                    builder.MetaData[pair.Key] = pair.Value;
                }
            }

            var machineNames = catalog.GetAllMachines().Select(mi =>catalog.GetMachine(mi.Name));
            foreach (var machine in machineNames)
            {
                builder.AddOrUpdate(machine.Clone());
            }

            builder.SupplyCatalogBuilder.MergeFromExistingCatalog(catalog.SupplyCatalog);
        }

        public static Machine ToMachineWithResources(this Machine machine, IFilesCatalog filesCatalog)
        {
            var clonedMachine = machine.Clone();
            var machineInformation = clonedMachine.ToMachineInformation();

            // Create variant resources and add machine information resources
            var variants = new List<MachineVariant>(clonedMachine.Variants);
            // Variants was copied into a separate list first because the Select below reads from
            // that copy; enumerating the collection being cleared and refilled would not work.
            clonedMachine.Variants.Clear();
            clonedMachine.Variants.AddRange(variants.Select(v => v.ToVariantWithResources(machineInformation, filesCatalog)));
            return clonedMachine;
        }

        public static MachineVariant ToVariantWithResources(this MachineVariant variant, MachineInformation machineInformation, IFilesCatalog filesCatalog)
        {
            var clonedVariant = variant.Clone();
            // Fresh resources replace whatever the clone carried, so only the files gathered below
            // end up in the variant.
            clonedVariant.Resources = new MachineResources();
            clonedVariant.Resources.MachineInfo = machineInformation.Clone();
            // The builder is created over the new resources' Files collection and is disposed at
            // the end of this block, before the variant is returned.
            using (var resourceBuilder = new MemoryFilesCatalogBuilder(clonedVariant.Resources.Files))
            {
                // Variant resources
                foreach (var fileReference in variant.GetChildMessages<FileReference>())
                {
                    resourceBuilder.Add(fileReference.Name, () => filesCatalog.Open(fileReference.Id));
                }

                // MachineInformation resources
                foreach (var fileReference in machineInformation.GetChildMessages<FileReference>())
                {
                    resourceBuilder.Add(fileReference.Name, () => filesCatalog.Open(fileReference.Id));
                }
            }

            return clonedVariant;
        }

        /// <summary>
        /// Wraps the stored files so they can be read through the same IFilesCatalog interface as
        /// an archive-backed catalog.
        /// </summary>
        public static IFilesCatalog GetFilesCatalog(this MachineResources machineResources)
        {
            return new MemoryFilesCatalog(machineResources.Files);
        }
    }
}
