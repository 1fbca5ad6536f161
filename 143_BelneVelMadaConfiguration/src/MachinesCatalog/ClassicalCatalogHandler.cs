/*
 * Serves kinematic machines found in an object-store catalog tree or in a project's cells through
 * the machines-catalog handler interface. Either constructor defers the scan to a lazy list, so
 * the catalog or project is read on first use and the result is reused after that. Each found
 * machine is wrapped in an object-store reference, and name lookups and variant lookups search
 * that one cached list. This handler has no supply or files catalog.
 */
namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.ObjectStore.Model;
    using AtomsServices.DeviceControllerServices;
    using Atoms;
    using Atoms.KinematicMachine;
    using Interfaces;
    using KrcTypes;
    using Landalia.MachineConfig.Catalogs;
    using Landalia.MachineConfig.Catalogs.Supply;
    using ICatalog = Syritia.ObjectStore.Model.ICatalog;

    internal sealed class ClassicalCatalogHandler : IMachinesCatalogHandler
    {
        /// <summary>
        /// Filled once, on first access to Value. Later changes to the catalog or project are not
        /// reflected.
        /// </summary>
        private readonly System.Lazy<List<IKinematicMachineReference>> machines;

        public ClassicalCatalogHandler(ICatalog catalog)
        {
            machines = new System.Lazy<List<IKinematicMachineReference>>(
                () => this.InitMachines(catalog));
        }

        public ClassicalCatalogHandler(IProject project)
        {
            machines = new System.Lazy<List<IKinematicMachineReference>>(
                () => this.InitMachines(project));
        }

        public void Dispose()
        {
        }

        public IEnumerable<IKinematicMachineReference> GetMachines()
        {
            return machines.Value;
        }

        /// <summary>
        /// Match on Name first, then on DisplayName, both ignoring case. A name that matches no
        /// machine gives null.
        /// </summary>
        public IKinematicMachineReference GetMachine(string name)
        {
            return this.GetMachines().FirstOrDefault(m => string.Equals(name, m.Name, System.StringComparison.InvariantCultureIgnoreCase))
                   ?? this.GetMachines().FirstOrDefault(m => string.Equals(name, m.DisplayName, System.StringComparison.InvariantCultureIgnoreCase));
        }

        public IKinematicMachineVariantReference GetMachineVariant(string name, ControllerGenerationType controllerGeneration, ControllerFirmwareType firmwareType, string firmwareVersion, SupplyVoltage supplyVoltage)
        {
            // Gives null when no machine matches. Variant selection includes compatible variants.
            return this.GetMachine(name)?.GetVariant(controllerGeneration, firmwareType, firmwareVersion, supplyVoltage, KinematicMachineSelectionMode.InlcludeCompatible);
        }

        public ISupplyCatalog SupplyCatalog
        {
            get { return null; }
        }

        public IFilesCatalog FilesCatalog
        {
            get { return null; }
        }

        public MachineCatalogFormat CatalogFormat
        {
            get { return MachineCatalogFormat.ObjectStoreFormat; }
        }

        /// <summary>
        /// Walks the tree depth-first. A child of type T is yielded, and a folder is searched
        /// recursively. A child that is both T and a folder is yielded and not descended into, and
        /// any other object is skipped.
        /// </summary>
        private static IEnumerable<T> GetElementsOfType<T>(IEnumerable<IObject> children) where T : INamedDomainObject
        {
            foreach (var child in children)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                else if (child is IFolder)
                {
                    foreach (var t in GetElementsOfType<T>(((IFolder)child).Children))
                    {
                        yield return t;
                    }
                }
            }
        }

        private List<IKinematicMachineReference> InitMachines(ICatalog catalog)
        {
            var machinesList = new List<IKinematicMachineReference>();

            foreach (var machine in GetElementsOfType<IKinematicMachine>(catalog.Children))
            {
                machinesList.Add(new OsKinematicMachineReference(machine));
            }

            return machinesList;
        }

        private List<IKinematicMachineReference> InitMachines(IProject project)
        {
            // Only machines listed directly in each cell's PhysicalObjects are taken; nested
            // folders are not searched here.
            var projectMachines = project.OfType<ICell>().SelectMany(c => c.PhysicalObjects.OfType<IKinematicMachine>());

            var machinesList = new List<IKinematicMachineReference>();

            foreach (var machine in projectMachines)
            {
                machinesList.Add(new OsKinematicMachineReference(machine));
            }

            return machinesList;
        }
    }
}
