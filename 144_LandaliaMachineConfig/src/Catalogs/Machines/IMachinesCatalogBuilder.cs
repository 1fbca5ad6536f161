/*
 * A writable machines catalog. It owns builders for its files and supply sub-catalogs, adds or
 * replaces machines, and saves to a named stream or a file path.
 */
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;
using System;
using System.IO;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public interface IMachinesCatalogBuilder : IMachinesCatalog, ICatalogBuilder, IDisposable
    {
        IFilesCatalogBuilder FilesCatalogBuilder { get; }

        ISupplyCatalogBuilder SupplyCatalogBuilder { get; }

        void AddOrUpdate(Machine machine);

        void Save(Stream stream, string name);

        void Save(string filePath);
    }
}
