/*
 * Loads and saves the file importer's converter options and reading options through paired load
 * and save calls.
 */
using BelneVel.UpdateManager.FileImporter.Model;

namespace BelneVel.UpdateManager
{
    public interface IUpdateManagerSettings
    {
        IConverterOptions LoadConverterOptions();
        void SaveConverterOptions(IConverterOptions options);
        IReadingOptions LoadReadingOptions();
        void SaveReadingOptions(IReadingOptions options);
    }
}
