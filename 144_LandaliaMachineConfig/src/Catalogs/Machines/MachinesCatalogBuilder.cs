/*
 * Builds a machine catalog on disk. Each machine is written to its own file in a temporary folder
 * private to this instance, and its resource files are handed to the files catalog builder. While
 * building, reads parse those temporary files back. Save writes the files and supply catalogs into
 * the zip first, then writes the metadata XML, an AllMachines.bin index of every machine and a
 * renamed .afc template into the temp folder, and finally adds the whole temp root to the archive.
 * Dispose deletes the temp folder and disposes the files catalog builder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using Landalia.Logging;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public class MachinesCatalogBuilder : IMachinesCatalogBuilder
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<MachinesCatalogBuilder>();
        /// <summary>
        /// Parent folder shared by every builder instance; DeleteTempDirectory removes it only once
        /// it holds no subfolders.
        /// </summary>
        private readonly string tempDirectory;
        /// <summary>
        /// A new GUID per instance keeps concurrent builders apart. Everything under this folder
        /// ends up in the archive on Save.
        /// </summary>
        private readonly string tempRootDirectory;
        /// <summary>
        /// Holds the machine files plus the metadata and index files that Save generates.
        /// </summary>
        private readonly string tempDataDirectory;
        private bool disposed;

        private readonly FilesCatalogBuilder filesCatalogBuilder;
        private readonly SupplyCatalogBuilder supplyCatalogBuilder;

        public MachinesCatalogBuilder(
            FilesCatalogBuilder filesCatalogBuilder,
            SupplyCatalogBuilder supplyCatalogBuilder)
        {
            this.filesCatalogBuilder = filesCatalogBuilder ?? throw new ArgumentNullException(nameof(filesCatalogBuilder));
            this.supplyCatalogBuilder = supplyCatalogBuilder ?? throw new ArgumentNullException(nameof(supplyCatalogBuilder));

            this.tempDirectory = Path.Combine(Path.GetTempPath(), "_MadaMachinesCatalog");
            this.tempRootDirectory = Path.Combine(this.tempDirectory, Guid.NewGuid().ToString());
            this.tempDataDirectory = Path.Combine(this.tempRootDirectory, "_DATA");

            // Created in the constructor, so even an unused builder leaves a folder until Dispose
            // or finalization.
            Directory.CreateDirectory(this.tempDataDirectory);
        }

        ~MachinesCatalogBuilder()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Written to CatalogMetadata.xml on Save.
        /// </summary>
        public Dictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        /// <summary>
        /// A new object is built on each read, so it reflects the current version and metadata.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Machines, this.CatalogVersion, this.MetaData);

        public string CatalogVersion { get; set; }

        IFilesCatalog IMachinesCatalog.FilesCatalog => this.FilesCatalogBuilder;
        ISupplyCatalog IMachinesCatalog.SupplyCatalog => this.SupplyCatalogBuilder;

        public IEnumerable<MachineInformation> GetAllMachines()
        {
            // Directory.GetFiles returns full paths. The extension test skips the
            // CatalogMetadata.xml and AllMachines.bin left by an earlier Save. Machines are parsed
            // lazily as the sequence is enumerated.
            foreach (var file in Directory.GetFiles(this.tempDataDirectory))
            {
                if (Path.HasExtension(file))
                {
                    continue;
                }

                var machine = Machine.Parser.ParseFromFile(file);
                yield return machine.ToMachineInformation();
            }
        }

        public Machine GetMachine(string name)
        {
            return this.GetMachine(name, false);
        }

        public Machine GetMachine(string name, bool includeResources)
        {
            // The name is used directly as the file name, so only an exact stored name is found;
            // none of the reader's display-name fallbacks apply here.
            var filePath = Path.Combine(this.tempDataDirectory, name);

            if (!File.Exists(filePath))
            {
                return null;
            }

            var machine = Machine.Parser.ParseFromFile(filePath);

            if (!includeResources)
            {
                return machine;
            }

            return machine.ToMachineWithResources(this.FilesCatalogBuilder);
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

            var machineInformation = machine.ToMachineInformation();

            return variant.ToVariantWithResources(machineInformation, this.FilesCatalogBuilder);
        }

        /// <summary>
        /// Each variant's resource files go to the files catalog before the machine is written. A
        /// later machine with the same Name writes to the same path.
        /// </summary>
        public void AddOrUpdate(Machine machine)
        {
            foreach (var variant in machine.Variants)
            {
                // Now add all resource files of the variant to the file catalog
                if (variant.Resources != null)
                {
                    foreach (var fileData in variant.Resources.Files)
                    {
                        // Each factory creates a fresh stream over that file's bytes, so the
                        // builder can open it more than once.
                        this.FilesCatalogBuilder.Add(fileData.Name, () => new MemoryStream(fileData.Content.ToByteArray()));
                    }
                }
            }

            var machinePath = Path.Combine(this.tempDataDirectory, machine.Name);
            Logger.Trace("Save machine to {0}.", machinePath);
            machine.WriteToFile(machinePath);
        }

        public void Save(Stream stream, string name)
        {
            // The archive is built in the temp folder under name + ".kcat" and copied into the
            // caller's stream. The finally block deletes it even when saving or copying fails.
            var filePath = Path.Combine(Path.GetTempPath(), name + ".kcat");

            try
            {
                this.Save(filePath);

                // Opened after the archive has been disposed, so the zip on disk is complete.
                using (FileStream fileStream = File.Open(filePath, FileMode.Open))
                {
                    fileStream.CopyTo(stream);
                }
            }
            finally
            {
                File.Delete(filePath);
            }
        }

        public void Save(string filePath)
        {
            Logger.Debug("Save catalog to {0}.", filePath);

            // Sub-catalogs are written first, with the version copied onto each. The machine side
            // goes in last through AddFromDirectory.
            using (ZipArchive archive = ZipFile.Open(filePath, ZipArchiveMode.Create))
            {
                this.FilesCatalogBuilder.CatalogVersion = this.CatalogVersion;
                this.FilesCatalogBuilder.Save(archive);

                this.SupplyCatalogBuilder.CatalogVersion = this.CatalogVersion;
                this.SupplyCatalogBuilder.Save(archive);

                // Save catalog metadata
                var catalogInformationFilePath = Path.Combine(this.tempDataDirectory, "CatalogMetadata.xml");
                // Placed in the data folder so the final directory copy puts it beside the machine
                // files, where the reader looks it up by name.
                new CatalogInformation(CatalogType.Machines, this.CatalogVersion, this.MetaData).Save(catalogInformationFilePath);

                // Save all machine metadata
                var machineInformationContainer = new MachineInformationContainer();
                // Runs after the XML is written; GetAllMachines skips that file by its extension
                // and parses every machine file.
                machineInformationContainer.Machines.AddRange(this.GetAllMachines());

                var machinesMetaDataPath = Path.Combine(this.tempDataDirectory, "AllMachines.bin");
                machineInformationContainer.WriteToFile(machinesMetaDataPath);

                // The template is named after the output file, so "out/Robots.kcat" gives
                // "Robots.afc" and a "Robots" folder.
                CreateWorkVisualCatalogInformation(Path.GetFileNameWithoutExtension(filePath));

                // Write all files to archive
                archive.AddFromDirectory(this.tempRootDirectory);
            }
        }

        public IFilesCatalogBuilder FilesCatalogBuilder => this.filesCatalogBuilder;

        public ISupplyCatalogBuilder SupplyCatalogBuilder => this.supplyCatalogBuilder;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls harmless. The managed builder is disposed only on the
        /// Dispose path, while the temp folder is deleted on both paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    this.FilesCatalogBuilder.Dispose();
                }

                this.DeleteTempDirectory();
            }

            this.disposed = true;
        }

        private void CreateWorkVisualCatalogInformation(string name)
        {
            // extract WorkVisual file template
            var type = typeof(MachinesCatalogBuilder);
            // This throws InvalidOperationException when the embedded template is missing.
            // The moves below throw if their targets exist, so files left by an earlier save with
            // the same name are removed first.
            File.Delete(Path.Combine(this.tempRootDirectory, name + ".afc"));
            // Folder left by an earlier Save with the same name; Directory.Move below would fail
            // if it still existed.
            string earlierDirectory = Path.Combine(this.tempRootDirectory, name);
            if (Directory.Exists(earlierDirectory))
            {
                Directory.Delete(earlierDirectory, true);
            }

            // The Type overload scopes the resource name by that type's namespace. Extraction
            // recreates CATALOGTEMPLATE.afc and the CATALOGTEMPLATE folder, both free again
            // because each earlier save renamed them.
            using (Stream stream = type.Assembly.GetManifestResourceStream(type, "CATALOGTEMPLATE.zip") ?? throw new InvalidOperationException())
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                archive.ExtractToDirectory(this.tempRootDirectory);
            }

            string version = this.GetVersionForWov();

            // replace name and version
            string filePath = Path.Combine(this.tempRootDirectory, "CATALOGTEMPLATE.afc");
            string content = File.ReadAllText(filePath, Encoding.UTF8);
            // Every occurrence of both placeholders in the template text is replaced.
            content = content.Replace("CATALOGTEMPLATE", name).Replace("CATALOGVERSION", version);
            File.WriteAllText(filePath, content, Encoding.UTF8);
            File.Move(filePath, Path.Combine(this.tempRootDirectory, name + ".afc"));

            // The file named 0 inside the template folder gets the same replacements before the
            // folder is renamed to the catalog name.
            filePath = Path.Combine(this.tempRootDirectory, "CATALOGTEMPLATE\\0");
            content = File.ReadAllText(filePath, Encoding.UTF8);
            content = content.Replace("CATALOGTEMPLATE", name).Replace("CATALOGVERSION", version);
            File.WriteAllText(filePath, content, Encoding.UTF8);
            Directory.Move(Path.Combine(this.tempRootDirectory, "CATALOGTEMPLATE"), Path.Combine(this.tempRootDirectory, name));
        }

        /// <summary>
        /// WOV needs a four tuple version
        /// </summary>
        private string GetVersionForWov()
        {
            if (string.IsNullOrWhiteSpace(this.CatalogVersion))
            {
                return "0.0.0.0";
            }

            if (!Version.TryParse(this.CatalogVersion, out var version))
            {
                return "0.0.0.0";
            }

            // Move revision number to build number.
            // That way the WOV algorithm to select the top most catalog revision works.
            // Otherwise the catalog would not even be selectable when the revision number is 10 but build number is 0.
            int revision = version.Revision == -1 ? 0 : version.Revision;
            int build = version.Build == -1 ? 0 : version.Build;
            version = new Version(version.Major, version.Minor, revision, build);

            return version.ToString(4);
        }

        /// <summary>
        /// Deletes this instance's root, then the shared parent when no other instance folder
        /// remains. Errors are logged rather than thrown, which also keeps the finalizer from
        /// throwing.
        /// </summary>
        private void DeleteTempDirectory()
        {
            try
            {
                Directory.Delete(this.tempRootDirectory, true);
                if (Directory.GetDirectories(this.tempDirectory).Length == 0)
                {
                    Directory.Delete(this.tempDirectory, true);
                }
            }
            catch (Exception e)
            {
                Logger.Warn("Error deleting temp directory " + this.tempRootDirectory + ".", e);
            }
        }
    }
}
