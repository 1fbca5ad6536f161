/*
 * Collects a KSS and a VSS file source through chained With calls and turns them into a
 * DefaultFileProvider. Each source can be a ready reader, a stream factory or a file path; the
 * last two are wrapped in an ArchiveControllerFileReader when Done runs. Both sources must be set
 * before Done, since it builds both providers at once.
 */
using System;
using System.IO;

namespace Landalia.ControllerFiles
{
    public class FileProviderBuilder
    {
        private IControllerFileReader kssReader;

        private Func<Stream> readKssFiles;

        private Func<Stream> readVssFiles;

        private IControllerFileReader vssReader;

        /// <summary>
        /// A reader given directly takes precedence over a stream factory for the same side; if
        /// neither is set, the null factory makes the ArchiveControllerFileReader constructor throw
        /// ArgumentNullException. Each call builds new providers and readers.
        /// </summary>
        public IDefaultFileProvider Done()
        {
            IControllerFileProvider kssProvider =
                new ControllerFileProvider(kssReader 
                    ?? new ArchiveControllerFileReader(readKssFiles));
            
            IControllerFileProvider vssProvider =
                new ControllerFileProvider(vssReader 
                    ?? new ArchiveControllerFileReader(readVssFiles));

            return new DefaultFileProvider(kssProvider, vssProvider);
        }

        public FileProviderBuilder WithKssFiles(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            // The path is captured now, but the file is only opened on the first lookup.
            readKssFiles = () => File.OpenRead(path);

            return this;
        }

        public FileProviderBuilder WithKssFiles(Func<Stream> openRead)
        {
            readKssFiles = openRead ?? throw new ArgumentNullException(nameof(openRead));

            return this;
        }

        public FileProviderBuilder WithKssFiles(IControllerFileReader reader)
        {
            kssReader = reader ?? throw new ArgumentNullException(nameof(reader));

            return this;
        }

        public FileProviderBuilder WithVssFiles(IControllerFileReader reader)
        {
            vssReader = reader ?? throw new ArgumentNullException(nameof(reader));

            return this;
        }

        public FileProviderBuilder WithVssFiles(Func<Stream> openRead)
        {
            readVssFiles = openRead ?? throw new ArgumentNullException(nameof(openRead));

            return this;
        }

        public FileProviderBuilder WithVssFiles(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(path));
            }

            readVssFiles = () => File.OpenRead(path);

            return this;
        }
    }
}
