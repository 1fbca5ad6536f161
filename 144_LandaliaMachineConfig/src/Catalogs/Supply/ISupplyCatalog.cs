/*
 * The read side lists supplies and resolves one by id, or a variant by id and version string. The
 * builder adds or replaces supplies and variants and saves to a stream, file path or zip archive.
 */
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Landalia.MachineConfig.Catalogs.Supply
{
    public interface ISupplyCatalog : ICatalog
    {
        IEnumerable<Model.Supply> GetSupplies();

        Model.Supply GetSupply(string supplyId);

        SupplyVariant GetSupplyVariant(string supplyId, string version);
    }

    public interface ISupplyCatalogBuilder : ISupplyCatalog, ICatalogBuilder, IDisposable
    {
        void AddOrUpdate(Model.Supply supply);

        void AddOrUpdate(SupplyVariant supplyVariant);

        void Save(Stream stream);

        void Save(string filePath);

        void Save(ZipArchive zipArchive);
    }
}
