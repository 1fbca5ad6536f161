/*
 * Folds several machine catalogs into one machine catalog builder, taking the catalogs in
 * sequence. For each catalog it merges the version and metadata, then the machines, then the
 * catalog's files, and then its supplies when present. A machine not yet in the builder is copied
 * whole. An existing one keeps its own non-empty properties and gains whatever the source adds.
 * Variants are merged by target identifier: identical duplicates are skipped, while conflicting
 * ones throw and abort the merge. Earlier catalogs therefore take precedence over later ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Google.Protobuf.Collections;

using Landalia.Logging;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Merge
{
    public static class MachinesCatalogMerger
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(MachinesCatalogMerger));

        /// <summary>
        /// Catalogs are processed in enumeration order, and the builder holds the result of every
        /// earlier catalog, so order decides which values survive a conflict.
        /// </summary>
        public static void Merge(IEnumerable<IMachinesCatalog> catalogsToMerge, IMachinesCatalogBuilder newCatalog)
        {
            foreach (var catalog in catalogsToMerge)
            {
                Logger.Debug("Merging catalog {0}.", catalog);
                CatalogMerger.MergeVersion(catalog, newCatalog);
                CatalogMerger.MergeMetaData(catalog, newCatalog);

                Logger.Debug("Merge machines:");
                // The listing yields summaries only, so each machine is fetched again by name to
                // get the full object with its variants.
                foreach (var sourceMachines in catalog.GetAllMachines().Select(m => catalog.GetMachine(m.Name)))
                {
                    MergeMachine(sourceMachines, newCatalog);
                }

                Logger.Debug("Merge files:");
                // The merger's own files and supplies are wrapped in one-element arrays so that
                // the same multi-catalog mergers can be reused.
                FilesCatalogMerger.Merge(new IFilesCatalog[] { catalog.FilesCatalog }, newCatalog.FilesCatalogBuilder);

                if (catalog.SupplyCatalog != null)
                {
                    Logger.Debug("Merge supplies:");
                    SupplyCatalogMerger.Merge(new ISupplyCatalog[] { catalog.SupplyCatalog }, newCatalog.SupplyCatalogBuilder);
                }
            }
        }

        /// <summary>
        /// An unknown name adds a clone, which keeps the builder from sharing the source's message.
        /// A known name is merged in place and then written back through AddOrUpdate.
        /// </summary>
        private static void MergeMachine(Machine source, IMachinesCatalogBuilder newCatalog)
        {
            var newMachine = newCatalog.GetMachine(source.Name);

            if (newMachine == null)
            {
                Logger.Debug("Added machine {0} with {1} variant(s).", source.Name, source.Variants.Count);
                newCatalog.AddOrUpdate(source.Clone());
                return;
            }

            MergeMachineProperties(source, newMachine);
            MergeMachineVariants(source, newMachine);

            newCatalog.AddOrUpdate(newMachine);
        }

        /// <summary>
        /// For display name and version, a blank source value is ignored. An empty existing value
        /// is filled from the source. When both are set and differ, the existing value stays and a
        /// warning is logged.
        /// </summary>
        private static void MergeMachineProperties(Machine source, Machine existing)
        {
            if (!string.IsNullOrWhiteSpace(source.DisplayName))
            {
                if (!string.IsNullOrEmpty(existing.DisplayName))
                {
                    if (!source.DisplayName.Equals(existing.DisplayName))
                    {
                        Logger.Warn("Conflicting machine display name for machine {0}. {1} is used instead of {2}."
                            , existing.Name, existing.DisplayName, source.DisplayName);
                    }
                }
                else
                {
                    Logger.Debug("Set machine display to {0} for machine {1}.", source.DisplayName, existing.Name);
                    existing.DisplayName = source.DisplayName;
                }
            }

            if (!string.IsNullOrWhiteSpace(source.MachineVersion))
            {
                if (!string.IsNullOrEmpty(existing.MachineVersion))
                {
                    if (!source.MachineVersion.Equals(existing.MachineVersion))
                    {
                        Logger.Warn("Conflicting machine version for machine {0}. {1} is used instead of {2}."
                            , existing.Name, existing.MachineVersion, source.MachineVersion);
                    }
                }
                else
                {
                    Logger.Debug("Set machine display to {0} for machine {1}.", source.MachineVersion, existing.Name);
                    existing.MachineVersion = source.MachineVersion;
                }
            }

            MergeMachineProductInfo(source, existing);
            MergeMachineProductInfoExtended(source, existing);
            MergeMachineProductMetadata(source, existing);
        }

        /// <summary>
        /// The extended product info list is taken whole, never merged item by item.
        /// </summary>
        private static void MergeMachineProductInfoExtended(Machine source, Machine existing)
        {
            if (!source.ProductInfoExtended.Any())
            {
                return;
            }

            // An empty existing list simply takes all the source entries.
            if (!existing.ProductInfoExtended.Any())
            {
                Logger.Debug("Set complete product info to machine {0}.", existing.Name);
                existing.ProductInfoExtended.AddRange(source.ProductInfoExtended);
                return;
            }

            RepeatedField<MachineProductInfo> sourcePis = source.ProductInfoExtended;
            RepeatedField<MachineProductInfo> existingPis = existing.ProductInfoExtended;
            // RepeatedField equality compares the elements in order, so the same entries in a
            // different order still count as a difference.
            if (sourcePis.Equals(existingPis))
            {
                return;
            }

            // A differing list replaces the existing one only when some existing variant has robot
            // properties. Otherwise the existing list is kept, and nothing is logged.
            if (existing.Variants.Any(variant => variant.RobotProperties != null))
            {
                existing.ProductInfoExtended.Clear();
                existing.ProductInfoExtended.AddRange(source.ProductInfoExtended);
                Logger.Warn("Product info for machine {0} was merged.", existing.Name);
            }
        }

        /// <summary>
        /// Combines single product info messages. A missing side takes a clone of the other. When
        /// the two differ, a field-by-field merge is built.
        /// </summary>
        private static void MergeMachineProductInfo(Machine source, Machine existing)
        {
            if (source.ProductInfo == null)
            {
                return;
            }

            if (existing.ProductInfo == null)
            {
                Logger.Debug("Set complete product info to machine {0}.", existing.Name);
                existing.ProductInfo = source.ProductInfo.Clone();
                return;
            }

            MachineProductInfo sourcePi = source.ProductInfo;
            MachineProductInfo existingPi = existing.ProductInfo;
            if (sourcePi.Equals(existingPi))
            {
                return;
            }

            // Protobuf MergeFrom overwrites singular fields that are set and appends repeated
            // ones. Merging the source first and the existing value second lets the existing
            // non-default values win.
            MachineProductInfo merged = new MachineProductInfo();
            merged.MergeFrom(sourcePi);
            merged.MergeFrom(existingPi);

            // MergeFrom would have concatenated both environment lists. They are rebuilt from the
            // existing entries, followed by each source entry not already present. For example,
            // existing [A, B] and source [B, C] give [A, B, C].
            merged.Environments.Clear();
            merged.Environments.AddRange(existingPi.Environments);
            foreach (var item in sourcePi.Environments)
            {
                if (!merged.Environments.Contains(item))
                {
                    merged.Environments.Add(item);
                }
            }

            existing.ProductInfo = merged;
            Logger.Warn("Product info for machine {0} was merged.", existing.Name);
        }

        /// <summary>
        /// Follows the same pattern as the product info merge. A missing side is cloned from the
        /// other, and differing values are combined with the existing values taking precedence.
        /// </summary>
        private static void MergeMachineProductMetadata(Machine source, Machine existing)
        {
            if (source.ProductMetadata == null)
            {
                return;
            }

            if (existing.ProductMetadata == null)
            {
                Logger.Debug("Set complete product metadata to machine {0}.", existing.Name);
                existing.ProductMetadata = source.ProductMetadata.Clone();
                return;
            }

            MachineProductMetadata sourcePm = source.ProductMetadata;
            MachineProductMetadata existingPm = existing.ProductMetadata;
            if (sourcePm.Equals(existingPm))
            {
                return;
            }

            MachineProductMetadata merged = new MachineProductMetadata();
            merged.MergeFrom(sourcePm);
            merged.MergeFrom(existingPm);

            // Images are de-duplicated by Id rather than by whole-message equality. Existing
            // images are kept in their order, and a source image is added only when no kept image
            // has its Id.
            merged.Images.Clear();
            merged.Images.AddRange(existingPm.Images.Select(i => i.Clone()));

            // Images are cloned so that the merged metadata does not share image messages with
            // either input.
            foreach (var sourcePmImage in sourcePm.Images)
            {
                if (!merged.Images.Any(i => i.Id.Equals(sourcePmImage.Id)))
                {
                    merged.Images.Add(sourcePmImage.Clone());
                }
            }

            existing.ProductMetadata = merged;
            Logger.Warn("Product metadata for machine {0} was merged.", existing.Name);
        }

        /// <summary>
        /// Each source variant is matched to an existing variant by exact target identifier. The
        /// existing machine is modified directly.
        /// </summary>
        private static void MergeMachineVariants(Machine source, Machine existing)
        {
            foreach (var variant in source.Variants)
            {
                MachineVariant existingVariant = VariantSelector.GetVariant(existing, variant.GetTargetIdentifier(), VariantSelectionMode.ExactMatch);

                // Protobuf Equals on a null argument is false, so a missing match falls through to
                // the null branch.
                if (variant.Equals(existingVariant))
                {
                    Logger.Debug("Machine variant {0} with same properties already exists.", variant.GetIdentifier().GetDisplayName());
                }
                else if (existingVariant is null)
                {
                    Logger.Debug("Machine variant {0} added.", variant.GetIdentifier().GetDisplayName());
                    existing.Variants.Add(variant.Clone());
                }
                else
                {
                    // A variant with the same target but different contents cannot be reconciled,
                    // so the whole merge is aborted here.
                    throw new ArgumentException("Machine variant " + variant.GetIdentifier().GetDisplayName() + " is defined more than once.");
                }
            }
        }
    }
}
