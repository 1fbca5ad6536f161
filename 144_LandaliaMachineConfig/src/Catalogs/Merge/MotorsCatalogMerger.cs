/*
 * Folds several motor catalogs into one motor builder, keyed by motor id. Version and metadata go
 * through the shared helpers first. A motor not yet in the builder is copied whole. For an
 * existing motor, each source variant is matched by its motor data name and servo data name. An
 * identical match is skipped, a missing one is added as a clone, and a differing one throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Landalia.Logging;
using Landalia.MachineConfig.Catalogs.Motors;
using Landalia.MachineConfig.Model;

using static Landalia.MachineConfig.Model.ModelExtensions;

namespace Landalia.MachineConfig.Catalogs.Merge
{
    public class MotorsCatalogMerger
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(MotorsCatalogMerger));

        public static void Merge(IEnumerable<IMotorsCatalog> catalogsToMerge, IMotorsCatalogBuilder newCatalog)
        {
            foreach (var catalog in catalogsToMerge)
            {
                CatalogMerger.MergeVersion(catalog, newCatalog);
                CatalogMerger.MergeMetaData(catalog, newCatalog);

                // The listing gives summaries, so each motor is fetched by id to get its variants.
                foreach (var motor in catalog.GetAllMotors().Select(m => catalog.GetMotor(m.MotorId)))
                {
                    MergeMotor(motor, newCatalog);
                }
            }
        }

        private static void MergeMotor(Motor source, IMotorsCatalogBuilder newCatalog)
        {
            var sourceId = source.MotorId;
            var motor = newCatalog.GetMotor(sourceId);
            if (motor == null)
            {
                Logger.Debug("Added motor {0} with {1} variant(s).", sourceId, source.Variants.Count);
                newCatalog.AddOrUpdate(source.Clone());
            }
            else
            {
                // The motor returned by the builder is extended in place and then stored again
                // through AddOrUpdate, which saves a clone of it.
                MergeMotorVariants(source, motor);
                newCatalog.AddOrUpdate(motor);
            }
        }

        private static void MergeMotorVariants(Motor source, Motor existing)
        {
            foreach (var variant in source.Variants)
            {
                // A variant is identified by the pair of motor data name and servo data name, not
                // by its position.
                var existingVariant = existing.GetVariant(variant.MotorDataName, variant.ServoDataName);

                // Equals on a null argument is false, so a missing variant goes to the add branch.
                if (variant.Equals(existingVariant))
                {
                    Logger.Debug("Motor variant {0} with same properties already exists.", variant.GetVariantIdentifier());
                }
                else if (existingVariant is null)
                {
                    Logger.Debug("Motor variant {0} added.", variant.GetVariantIdentifier());
                    existing.Variants.Add(variant.Clone());
                }
                else
                {
                    // Two variants with the same name pair but different contents end the merge
                    // with an exception.
                    throw new ArgumentException("Motor variant with motor name " + variant.MotorDataName + " and servo name " + variant.ServoDataName + " is defined more than once.");
                }
            }
        }
    }
}
