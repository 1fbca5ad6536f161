/*
 * Read-only motor catalog backed by a zip archive, or by an in-memory list. In the archive layout,
 * each entry is a protobuf-serialized Motor, and a CatalogMetadata.xml entry holds the catalog
 * information. Motors and catalog information are loaded lazily and separately. With a stream
 * factory, each of them opens its own stream, and nothing is read until first access. Lookups go
 * through the loaded list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Motors
{
    public class MotorsCatalog : IMotorsCatalog
    {
        private readonly Lazy<IList<Motor>> motors;
        private readonly Lazy<ICatalogInformation> catalogInformation;

        /// <summary>
        /// The file path is captured in a factory, so the file is opened only when data is first
        /// needed.
        /// </summary>
        public MotorsCatalog(string filePath) : this(() => File.OpenRead(filePath))
        {
        }

        public MotorsCatalog(Func<Stream> openRead)
        {
            // Each Lazy calls openRead itself, so the factory may be called twice and must return
            // a fresh readable stream each time. The default Lazy mode runs each loader at most
            // once, even across threads.
            motors = new Lazy<IList<Motor>>(() => Load(openRead));
            catalogInformation = new Lazy<ICatalogInformation>(() => GetCatalogInformation(openRead));
        }

        public MotorsCatalog(IList<Motor> motors)
            : this(motors, null)
        {
        }

        /// <summary>
        /// Wraps the given list without copying it. The catalog information is built from the type
        /// and version only, with no metadata.
        /// </summary>
        public MotorsCatalog(IList<Motor> motors, string version)
        {
            this.motors = new Lazy<IList<Motor>>(() => motors);
            this.catalogInformation = new Lazy<ICatalogInformation>(() => new CatalogInformation(CatalogType.Motors, version));
        }

        public MotorsCatalog(ZipArchive archive) : this(archive, "_MOTORSCATALOG")
        {
        }

        /// <summary>
        /// For a catalog nested inside a larger archive, only entries under archiveRootPath are
        /// read. "_MOTORSCATALOG" matches the folder written by
        /// MotorsCatalogBuilder.Save(ZipArchive).
        /// </summary>
        public MotorsCatalog(ZipArchive archive, string archiveRootPath)
        {
            motors = new Lazy<IList<Motor>>(() => Load(archive, archiveRootPath));
            catalogInformation = new Lazy<ICatalogInformation>(() => GetCatalogInformation(archive, archiveRootPath));
        }

        public ICatalogInformation CatalogInformation => catalogInformation.Value;

        public IEnumerable<MotorInformation> GetAllMotors()
        {
            return motors.Value.Select(m => m.ToMotorInformation());
        }

        public Motor GetMotor(string motorId)
        {
            return motors.Value.GetMotor(motorId);
        }

        public MotorVariant GetMotorVariant(string motorId, string motorDataName, string servoDataName)
        {
            var motor = GetMotor(motorId);
            return motor?.GetVariant(motorDataName, servoDataName);
        }


        /// <summary>
        /// The archive and stream are disposed after parsing, which is safe because the parsed
        /// Motor messages no longer depend on them.
        /// </summary>
        private static List<Motor> Load(Func<Stream> openRead)
        {
            using (var stream = openRead())
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                return Load(archive, null);
            }
        }

        /// <summary>
        /// Every entry except the metadata file, matched case-insensitively, must parse as a Motor.
        /// Any other file at that root would fail to parse.
        /// </summary>
        private static List<Motor> Load(ZipArchive archive, string rootDir)
        {
            var motors = new List<Motor>();
            foreach (ZipArchiveEntry entry in archive.GetEntriesFromRoot(rootDir))
            {
                if (!"CatalogMetadata.xml".Equals(entry.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    using (var stream = entry.Open())
                    {
                        motors.Add(Model.Motor.Parser.ParseFrom(stream));
                    }
                }
            }
            return motors;
        }

        private ICatalogInformation GetCatalogInformation(Func<Stream> openRead)
        {
            using (var stream = openRead())
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                return GetCatalogInformation(archive, null);
            }
        }

        /// <summary>
        /// The first entry named CatalogMetadata.xml, in any letter case, supplies the information.
        /// </summary>
        private ICatalogInformation GetCatalogInformation(ZipArchive archive, string rootDir)
        {
            foreach (ZipArchiveEntry entry in archive.GetEntriesFromRoot(rootDir))
            {
                if ("CatalogMetadata.xml".Equals(entry.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    using (var stream = entry.Open())
                    {
                        return Catalogs.CatalogInformation.Load(stream);
                    }
                }
            }
            // An archive without a metadata entry yields information with no version, so merging
            // it leaves a builder's version unchanged.
            return new CatalogInformation(CatalogType.Files, null);
        }
    }
}
