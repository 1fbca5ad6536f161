/*
 * Mutable motor catalog that collects motors in a list and writes them to a zip archive. Motors
 * are keyed by id, compared without case. Both AddOrUpdate overloads store clones, so later
 * changes to the passed objects do not reach the catalog. It can save either as a standalone
 * archive with entries at the root, or into a shared archive under the "_MOTORSCATALOG/" folder
 * that MotorsCatalog reads by default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

using Google.Protobuf;

using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Motors
{
    public class MotorsCatalogBuilder : IMotorsCatalogBuilder
    {
        private readonly IList<Motor> motors;
        private bool disposed = false;


        public Dictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        public MotorsCatalogBuilder()
        {
            motors = new List<Motor>();
        }

        /// <summary>
        /// The caller's list is used directly, so every change made through the builder also
        /// appears in that list.
        /// </summary>
        public MotorsCatalogBuilder(IList<Motor> motors)
        {
            this.motors = motors;
        }

        /// <summary>
        /// Built fresh on each access from the current version and metadata, so it reflects any
        /// edits made up to that point.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Motors, CatalogVersion, MetaData);

        public string CatalogVersion { get; set; }


        #region IMotorsCatalog methods

        public IEnumerable<MotorInformation> GetAllMotors()
        {
            return motors.Select(m => m.ToMotorInformation());
        }

        public Motor GetMotor(string motorId)
        {
            return motors.GetMotor(motorId);
        }

        public MotorVariant GetMotorVariant(string motorId, string motorDataName, string servoDataName)
        {
            var motor = GetMotor(motorId);
            return motor?.GetVariant(motorDataName, servoDataName);
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region content modification

        /// <summary>
        /// Only the first motor whose id matches without case is removed. The clone is then
        /// appended, so an updated motor moves to the end of the list and therefore to the end of
        /// the saved archive.
        /// </summary>
        public void AddOrUpdate(Motor motor)
        {
            for (int i = 0; i < motors.Count; i++)
            {
                if (motors[i].MotorId.Equals(motor.MotorId, StringComparison.InvariantCultureIgnoreCase))
                {
                    motors.RemoveAt(i);
                    break;
                }
            }
            motors.Add(motor.Clone());
        }

        /// <summary>
        /// Adds a single variant, creating its motor if no motor has that id yet.
        /// </summary>
        public void AddOrUpdate(MotorVariant motorVariant)
        {
            var variant = GetMotor(motorVariant.MotorId);
            if (variant == null)
            {
                variant = new Motor();
                variant.MotorId = motorVariant.MotorId;
                variant.Variants.Add(motorVariant.Clone());
                AddOrUpdate(variant);
                return;
            }

            // An existing variant with the same motor data name and servo data name is replaced,
            // so each pair appears at most once. The new variant goes to the end of the list.
            MotorVariant existing = variant.GetVariant(motorVariant.MotorDataName, motorVariant.ServoDataName);
            if (existing != null)
            {
                variant.Variants.Remove(existing);
            }
            variant.Variants.Add(motorVariant.Clone());
        }

        #endregion

        public void Save(string filePath)
        {
            // FileMode.CreateNew throws when the file already exists, so an existing catalog is
            // never overwritten. Read/write access is needed because the archive is opened in
            // Update mode.
            using (var stream = new FileStream(filePath, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read))
            {
                Save(stream);
            }
        }

        public void Save(Stream stream)
        {
            // Update mode needs a seekable stream that can be both read and written. Because
            // leaveOpen is false, the stream is closed when the archive is disposed.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Update, false))
            {
                foreach (Motor motor in motors)
                {
                    // Each motor id is used as a zip entry name, and the case-insensitive id check
                    // in AddOrUpdate keeps those names from repeating.
                    using (Stream entryStream = archive.CreateEntry(motor.MotorId, CompressionLevel.Optimal).Open())
                    {
                        motor.WriteTo(entryStream);
                    }
                }

                using (Stream metaStream = archive.CreateEntry("CatalogMetadata.xml", CompressionLevel.Optimal).Open())
                {
                    new CatalogInformation(CatalogType.Motors, CatalogVersion, MetaData).Save(metaStream);
                }
            }
        }

        /// <summary>
        /// Writes into an archive the caller owns and disposes, prefixing every entry so that the
        /// motor data sits beside other content.
        /// </summary>
        public void Save(ZipArchive zipArchive)
        {
            foreach (var motor in motors)
            {
                using (Stream entryStream = zipArchive.CreateEntry("_MOTORSCATALOG/" + motor.MotorId, CompressionLevel.Optimal).Open())
                {
                    motor.WriteTo(entryStream);
                }
            }

            // The metadata entry sits in the same folder as the motors, where MotorsCatalog looks
            // for it when given this root.
            using (Stream metaStream = zipArchive.CreateEntry("_MOTORSCATALOG/CatalogMetadata.xml", CompressionLevel.Optimal).Open())
            {
                new CatalogInformation(CatalogType.Motors, CatalogVersion, MetaData).Save(metaStream);
            }
        }



        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
            }
            disposed = true;
        }
    }
}
