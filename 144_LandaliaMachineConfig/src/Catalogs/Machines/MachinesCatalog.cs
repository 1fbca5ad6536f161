/*
 * Reads a machine catalog stored as a zip archive and opens the underlying stream only when
 * something first needs it. The raw archive, the filtered entry list, the machine index, the
 * catalog metadata, the files catalog and the supply catalog each sit behind their own Lazy. Most
 * of these reach the archive through the filtered entry list. Machine lookups first match an entry
 * name directly. If that fails, they search the machine index by name, display name, extended
 * product display names and finally a rewritten name. Disposing closes the archive, and the files
 * catalog too, but only if each was created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public sealed class MachinesCatalog : IMachinesCatalog, IDisposable
    {
        /// <summary>
        /// The legacy index scan skips these entry names because they have no extension but are not
        /// machine records. The set compares ignoring case, so "dacinfo" is skipped as well.
        /// </summary>
        private readonly HashSet<string> namesToIgnore = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            "0", "DacInfo",
            "FieldNamePool", "StringPool", "TypeInfoPool"
        };

        /// <summary>
        /// Created from the stream factory on the first Value. CloseArchive disposes it only if it
        /// was ever created.
        /// </summary>
        private readonly Lazy<ZipArchive> archive;
        private readonly Lazy<List<MachineInformation>> machineInformations;
        private readonly Lazy<ICatalogInformation> catalogInformation;
        private readonly Lazy<IFilesCatalog> filesCatalog;
        private readonly Lazy<ISupplyCatalog> supplyCatalog;
        /// <summary>
        /// Unlike the other lazies, this one uses LazyThreadSafetyMode.None, so its first
        /// evaluation takes no lock. GetMachine, the index loaders, the metadata reader and the
        /// files catalog loader all read entries through this list.
        /// </summary>
        private readonly Lazy<ICollection<ZipArchiveEntry>> machineArchiveEntries;
        private bool disposed;

        /// <summary>
        /// FileShare.ReadWrite lets other handles keep the file open for writing. The file is
        /// opened only when the archive is first needed, so a missing path fails then, not here.
        /// </summary>
        public MachinesCatalog(string filePath)
            : this(() => File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            // Stays null when the catalog is built from a stream factory, and ToString then falls
            // back to the type name.
            FilePath = filePath;
        }

        /// <summary>
        /// Only the archive lazy calls openRead, and at most once. Because the ZipArchive is not
        /// created with leaveOpen, disposing it also closes the returned stream.
        /// </summary>
        public MachinesCatalog(Func<Stream> openRead)
        {
            this.archive = new Lazy<ZipArchive>(
                () => new ZipArchive(openRead(), ZipArchiveMode.Read));

            this.filesCatalog = new Lazy<IFilesCatalog>(
                this.LoadFilesCatalog, LazyThreadSafetyMode.ExecutionAndPublication);

            // The supply catalog receives the whole archive, not the filtered entry list, so it
            // can see the _SUPPLYCATALOG entries.
            this.supplyCatalog = new Lazy<ISupplyCatalog>(
                () => new SupplyCatalog(archive.Value), LazyThreadSafetyMode.ExecutionAndPublication);

            this.machineInformations = new Lazy<List<MachineInformation>>(
                this.LoadMachineInformations);

            this.catalogInformation = new Lazy<ICatalogInformation>(
                this.GetCatalogInformation);

            this.machineArchiveEntries = new Lazy<ICollection< ZipArchiveEntry>>(
                this.LoadMachineArchiveEntries, LazyThreadSafetyMode.None);
        }

        /// <summary>
        /// Reached only when Dispose was not called, since Dispose suppresses finalization.
        /// </summary>
        ~MachinesCatalog()
        {
            this.CloseArchive();
        }

        public void Dispose()
        {
            this.CloseArchive();
            GC.SuppressFinalize(this);
        }

        public ICatalogInformation CatalogInformation => this.catalogInformation.Value;

        public IFilesCatalog FilesCatalog => this.filesCatalog.Value;

        public ISupplyCatalog SupplyCatalog => this.supplyCatalog.Value;

        public IEnumerable<MachineInformation> GetAllMachines()
        {
            return machineInformations.Value;
        }

        public Machine GetMachine(string name)
        {
            return this.GetMachine(name, false);
        }

        public Machine GetMachine(string name, bool includeResources)
        {
            // Matches on ZipArchiveEntry.Name, the last path segment, ignoring case under the
            // current culture. An entry inside a folder can therefore match by its file name
            // alone.
            var entry = this.machineArchiveEntries.Value.FirstOrDefault(e => e.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));

            if (entry == null)
            {
                // Fallback for callers that pass a display name or a name with spaces. The index
                // resolves it to a stored machine Name, and the entry is then looked up again
                // under that name.
                var information = this.SearchMachineByName(name);

                if (information != null)
                {
                    entry = machineArchiveEntries.Value.FirstOrDefault(e => e.Name.Equals(information.Name, StringComparison.CurrentCultureIgnoreCase));
                }
            }

            if (entry == null)
            {
                return null;
            }

            var machine = Machine.Parser.ParseFrom(entry.Open);

            // Asking for resources loads the files catalog on first use and attaches the resource
            // files through it.
            return !includeResources
                ? machine
                : machine.ToMachineWithResources(this.FilesCatalog);
        }

        public MachineVariant GetVariant(
            string name, 
            ControllerGeneration controllerGeneration, 
            FirmwareType firmwareType, 
            string firmwareVersion, 
            SupplyVoltage supplyVoltage)
        {
            return this.GetVariant(name, controllerGeneration, firmwareType, firmwareVersion, supplyVoltage, false);
        }

        public MachineVariant GetVariant(
            string name, 
            ControllerGeneration controllerGeneration, 
            FirmwareType firmwareType, 
            string firmwareVersion, 
            SupplyVoltage supplyVoltage, 
            bool includeResources)
        {
            // The machine is fetched without resources. Resources are attached only to the chosen
            // variant at the end, and null is returned if either the machine or a matching variant
            // is missing.
            var machine = this.GetMachine(name);
            var targetIdentifier = TargetIdentifier.For(controllerGeneration, firmwareType, firmwareVersion, supplyVoltage);
            var variant = machine?.Variants.GetVariant(targetIdentifier);

            if (variant == null)
            {
                return null;
            }

            if (!includeResources)
            {
                return variant;
            }

            // The variant's resource conversion needs the summary of the machine that owns it.
            var machineInformation = machine.ToMachineInformation();

            return variant.ToVariantWithResources(machineInformation, this.FilesCatalog);
        }

        public string FilePath { get; }

        public override string ToString()
        {
            return !string.IsNullOrEmpty(this.FilePath) 
                ? this.FilePath
                : base.ToString();
        }

        /// <summary>
        /// Tries successively looser criteria and returns at the first step that matches. Each step
        /// uses SingleOrDefault, so two index entries matching in one step throw
        /// InvalidOperationException instead of picking one.
        /// </summary>
        private MachineInformation SearchMachineByName(string name)
        {
            // Cases where the searchstring contains spaces, e.g. KR 3 AGIL.
            // 1. We search by name (name without spaces)
            // 2. The searchstring contains spaces
            var searchinformation = machineInformations.Value.SingleOrDefault(m => m.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
                
            if (searchinformation != null)
            {
                return searchinformation;
            }
            
            // 3. We search by DisplayName(name without spaces)
            searchinformation = machineInformations.Value.SingleOrDefault(m => m.DisplayName != null && m.DisplayName.Equals(name, StringComparison.InvariantCultureIgnoreCase));

            if (searchinformation != null)
            {
                return searchinformation;
            }
            
            // 4. We search X-Info DisplayNames
            searchinformation = machineInformations.Value.SingleOrDefault(m => m.ProductInfoExtended.Any(i => i.DisplayName != null && i.DisplayName.Equals(name, StringComparison.InvariantCultureIgnoreCase)));

            if (searchinformation != null)
            {
                return searchinformation;
            }

            // 5. We search by remove all spaces from searchstring
            name = NameHandling.GetMachineNameFromTrafoName(name);

            // Last step compares Name with the search text as rewritten by
            // NameHandling.GetMachineNameFromTrafoName.
            return machineInformations.Value.SingleOrDefault(m => m.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Guarded by the disposed flag, so a second call from Dispose or the finalizer does
        /// nothing. The files catalog is disposed only when its runtime type implements
        /// IDisposable.
        /// </summary>
        private void CloseArchive()
        {
            if (disposed)
            {
                return;
            }

            if (this.archive.IsValueCreated)
            {
                this.archive.Value.Dispose();
            }

            if (filesCatalog.IsValueCreated)
            {
                (this.filesCatalog.Value as IDisposable)?.Dispose();
            }

            disposed = true;
        }

        private List<MachineInformation> LoadMachineInformations()
        {
            // The index entry is matched case-sensitively and by its last path segment.
            var indexEntry = this.machineArchiveEntries.Value
                .FirstOrDefault(e => e.Name == "AllMachines.bin");

            if (indexEntry != null)
            {
                using (var stream = indexEntry.Open())
                {
                    // Newer catalogs carry this single index, so listing machines does not parse
                    // any machine record.
                    return MachineInformationContainer.Parser.ParseFrom(stream)
                        .Machines.ToList();
                }
            }

            // Without the index, every machine entry is fully parsed just to build its summary.
            return this.LoadMachineInformationsLegacyWay();
        }

        private List<MachineInformation> LoadMachineInformationsLegacyWay()
        {
            var machines = new List<MachineInformation>();

            foreach (var entry in this.machineArchiveEntries.Value)
            {
                // Machine records are stored without an extension. This check skips entries such
                // as CatalogMetadata.xml, AllMachines.bin and Files.zip.
                if (Path.HasExtension(entry.Name))
                {
                    continue;
                }

                if (namesToIgnore.Contains(entry.Name))
                {
                    continue;
                }

                using (var stream = entry.Open())
                {
                    var machine = Machine.Parser.ParseFrom(stream);
                    machines.Add(machine.ToMachineInformation());
                }
            }

            return machines;
        }

        private ICatalogInformation GetCatalogInformation()
        {
            // Unlike the index lookup, the metadata name is compared ignoring case.
            foreach (var entry in this.machineArchiveEntries.Value)
            {
                if ("CatalogMetadata.xml".Equals(entry.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    using (var stream = entry.Open())
                    {
                        return Catalogs.CatalogInformation.Load(stream);
                    }
                }
            }

            // version 1 => no catalog information in Catalog 
            return new CatalogInformation(CatalogType.Files, null);
        }

        private IFilesCatalog LoadFilesCatalog()
        {
            // Try extracting file catalog from versions > 1
            var entry = this.machineArchiveEntries.Value
                .FirstOrDefault(e => e.Name == "Files.zip");

            // With no nested Files.zip, the outer archive itself is read as the files catalog.
            if (entry == null)
            {
                // try file catalog version 1
                return new FilesCatalog(this.archive.Value);
            }

            // The entry's Open method is passed rather than an opened stream, leaving it to
            // FilesCatalog when the nested zip is read.
            return new FilesCatalog(entry.Open);
        }

        private ICollection<ZipArchiveEntry> LoadMachineArchiveEntries()
        {
            // The total entry count is only an upper bound for the capacity, since filtered
            // entries are left out.
            var entries = new List<ZipArchiveEntry>(archive.Value.Entries.Count);

            // return all entries, which do not belong to the file, motors or supply catalog
            foreach (var entry in archive.Value.Entries)
            {
                // Tests the full path, so every entry under these top-level folders is excluded.
                // string.StartsWith(string) compares with the current culture.
                if (entry.FullName.StartsWith("_FILESCATALOG") ||
                    entry.FullName.StartsWith("_MOTORSCATALOG") ||
                    entry.FullName.StartsWith("_SUPPLYCATALOG"))
                {
                    continue;
                }

                entries.Add(entry);
            }

            return entries;
        }
    }
}
