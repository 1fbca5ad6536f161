/*
 * Presents an ordered list of machine catalogs as one catalog, where the earlier catalog in the
 * list wins any conflict. The files and supply catalogs are combined once, in the constructor.
 * Lookups by name and by variant ask each catalog in turn and return the first non-null result.
 * The machine listing is lazy and drops any later machine whose name was already yielded.
 */
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// Represents a list of machines catalogs, that acts like a single catalog.
    /// </summary>
    public sealed class CombinedMachinesCatalog : IMachinesCatalog
    {
        private readonly List<IMachinesCatalog> catalogs;

        public CombinedMachinesCatalog(IEnumerable<IMachinesCatalog> catalogs)
        {
            // The list is copied once, which fixes the lookup order for the object's lifetime and
            // enumerates the source sequence a single time.
            this.catalogs = catalogs.ToList();
            FilesCatalog = new CombinedFilesCatalog(
                this.catalogs.Select(c => c.FilesCatalog));
            // Catalogs whose SupplyCatalog is null are skipped. The supplies of the rest are read
            // now, so later changes to those catalogs are not seen here.
            SupplyCatalog = new SupplyCatalog(this.catalogs.Where(c => c.SupplyCatalog != null).SelectMany(c => c.SupplyCatalog.GetSupplies()));
        }

        /// <summary>
        /// A new instance is built on every access, with no value beyond the Machines type.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Machines, null);

        public IFilesCatalog FilesCatalog { get; }

        public ISupplyCatalog SupplyCatalog { get; }

        public IEnumerable<MachineInformation> GetAllMachines()
        {
            var handled = new HashSet<string>();
            foreach (IMachinesCatalog catalog in catalogs)
            {
                foreach (var machine in catalog.GetAllMachines())
                {
                    // Deduplication is by Name only: if catalogs A and B both list "M1", only A's
                    // entry is yielded, even when the two differ in other fields.
                    if (handled.Contains(machine.Name))
                    {
                        continue;
                    }
                    handled.Add(machine.Name);
                    yield return machine;
                }
            }
        }

        public Machine GetMachine(string name)
        {
            return GetMachine(name, false);
        }

        public Machine GetMachine(string name, bool includeResources)
        {
            foreach (IMachinesCatalog catalog in catalogs)
            {
                // Returns the first hit even when a later catalog also has the name, so an empty
                // list or no match yields null.
                var machine = catalog.GetMachine(name, includeResources);
                if (machine != null)
                {
                    return machine;
                }
            }
            return null;
        }

        public MachineVariant GetVariant(string name, ControllerGeneration controllerGeneration, FirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage)
        {
            return GetVariant(name, controllerGeneration, firmwareType, firmwareVersion, supplyVoltage, false);
        }

        public MachineVariant GetVariant(string name, ControllerGeneration controllerGeneration, FirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage, bool includeResources)
        {
            foreach (IMachinesCatalog catalog in catalogs)
            {
                var variant = catalog.GetVariant(name, controllerGeneration, firmwareType, firmwareVersion, supplyVoltage, includeResources);
                if (variant != null)
                {
                    return variant;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return $"Combined Catalog:{string.Join(", ", catalogs.Select(c => c.ToString()))}";
        }
    }
}
