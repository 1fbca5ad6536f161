/*
 * Contract for reading one kind of catalog element and exporting such elements to a file.
 */
using System.Collections.Generic;
using Landalia.Projector.Commands.ExportCatalog;

namespace Landalia.Projector.CatalogExport
{
    public interface ICatalogExport<T>
    {
        List<T> GetFromCatalog();

        void Export(IEnumerable<T> data, string filePath, FileFormat format);
    }
}
