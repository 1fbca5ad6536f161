/*
 * Tests merging machine catalogs. MachinesCatalogMerger.Merge joins several catalogs into an empty
 * builder and rejects two different variants for the same target. MergeFromExistingCatalog copies
 * a catalog's machines and meta data into a builder. The builders are disposable, so every test
 * wraps them in using blocks.
 */
using System;
using System.Linq;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Catalogs.Machines;
using Landalia.MachineConfig.Catalogs.Merge;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;
using Xunit;

namespace MachineConfig.Tests
{
    public class MachinesCatalogMergerTests
    {
        private static MachinesCatalogBuilder CreateCatalog(string version, params Machine[] machines)
        {
            // Each catalog gets its own files catalog, and its supply catalog shares that same
            // files catalog.
            var files = new FilesCatalogBuilder();
            var catalog = new MachinesCatalogBuilder(files, new SupplyCatalogBuilder(files)) { CatalogVersion = version };
            foreach (var machine in machines)
            {
                catalog.AddOrUpdate(machine);
            }

            return catalog;
        }

        /// <summary>
        /// Every field except the name, the firmware version and the jerk is fixed, so the jerk is
        /// the only thing that can make two variants of one target differ.
        /// </summary>
        private static MachineVariant Variant(string name, string firmwareVersion, double jerk) => new MachineVariant
        {
            Name = name,
            ControllerGeneration = ControllerGeneration.Krc4,
            FirmwareType = FirmwareType.Kss,
            FirmwareVersion = firmwareVersion,
            SupplyVoltage = SupplyVoltage.N400,
            RobotProperties = new RobotProperties { TrafoName = "#" + name },
            Axes = { new Axis { Number = 1, Properties = new AxisProperties { MaximumJerk = jerk } } }
        };

        private static Machine Machine(string name, string displayName, params MachineVariant[] variants)
        {
            var machine = new Machine { Name = name, DisplayName = displayName };
            machine.Variants.AddRange(variants);
            return machine;
        }

        [Fact]
        public void MergingTwoCatalogsJoinsTheirMachinesAndVariants()
        {
            // KR6 is in both catalogs. It has an identical 8.6 variant with jerk 100, and only the
            // second catalog has an 8.7 variant with jerk 150. KR10 and KL each appear in one
            // catalog only.
            using (var first = CreateCatalog("1.0", Machine("KR6", "KR 6", Variant("KR6", "8.6", 100)), Machine("KR10", "", Variant("KR10", "8.6", 200))))
            using (var second = CreateCatalog("1.0", Machine("KR6", "KR 6 other", Variant("KR6", "8.6", 100), Variant("KR6", "8.7", 150)), Machine("KL", "Linear unit", Variant("KL", "8.6", 5))))
            using (var merged = CreateCatalog(null))
            {
                MachinesCatalogMerger.Merge(new IMachinesCatalog[] { first, second }, merged);

                // The merge does not fix the machine order, so the names are sorted.
                Assert.Equal(new[] { "KL", "KR10", "KR6" }, merged.GetAllMachines().Select(m => m.Name).OrderBy(n => n));
                var kr6 = merged.GetMachine("KR6");
                // The first display name wins; the identical 8.6 variant is kept once, 8.7 is added.
                Assert.Equal("KR 6", kr6.DisplayName);
                // The variants keep their order: 8.6 from the first catalog, then 8.7 added from
                // the second.
                Assert.Equal(new[] { "8.6", "8.7" }, kr6.Variants.Select(v => v.FirmwareVersion));
                Assert.Equal(150, kr6.Variants[1].Axes[0].Properties.MaximumJerk);
                // GetVariant finds the 8.7 variant by its name and full target.
                Assert.Equal(150, merged.GetVariant("KR6", ControllerGeneration.Krc4, FirmwareType.Kss, "8.7", SupplyVoltage.N400).Axes[0].Properties.MaximumJerk);
                // The merged builder starts with a null version and takes "1.0" from its sources.
                Assert.Equal("1.0", merged.CatalogVersion);
            }
        }

        [Fact]
        public void DifferentVariantsForTheSameTargetCannotBeMerged()
        {
            // Same name and target, but jerk 100 against 120.
            using (var first = CreateCatalog("1.0", Machine("KR6", "KR 6", Variant("KR6", "8.6", 100))))
            using (var second = CreateCatalog("1.0", Machine("KR6", "KR 6", Variant("KR6", "8.6", 120))))
            using (var merged = CreateCatalog(null))
            {
                var error = Assert.Throws<ArgumentException>(() => MachinesCatalogMerger.Merge(new IMachinesCatalog[] { first, second }, merged));
                Assert.Contains("defined more than once", error.Message);
            }
        }

        [Fact]
        public void MergingACatalogIntoABuilderWithTheSameMetaDataKeyTakesTheCatalogValue()
        {
            using (var source = CreateCatalog("1.0", Machine("KR6", "KR 6", Variant("KR6", "8.6", 100))))
            using (var target = CreateCatalog(null))
            {
                // Both catalogs hold the key "Owner", with different values.
                source.MetaData["Owner"] = "source";
                target.MetaData["Owner"] = "target";

                target.MergeFromExistingCatalog(source);

                // The source's value replaces the one already in the target.
                Assert.Equal("source", target.MetaData["Owner"]);
                Assert.Equal(new[] { "KR6" }, target.GetAllMachines().Select(m => m.Name));
            }
        }
    }
}
