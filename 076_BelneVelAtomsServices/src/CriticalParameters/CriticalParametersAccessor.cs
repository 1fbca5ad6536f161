/*
 * Reads and writes the critical-parameters record, an XML file at a fixed relative path under the
 * configured user config directory, and computes the hex checksums of its master nodes. Every disk
 * access goes through the injected file-system abstraction. Reading deserializes the file and then
 * forces the root master's name. Writing forces the same name, serializes, validates the XML
 * against the schema and only then writes. The manager calls BuildMasterChecksums before each
 * write so that master values match their leaves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using BelneVel.AtomsServices.Interfaces.CriticalParameters;
using BelneVel.Contracts.CriticalParameters;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.AtomsServices.CriticalParameters
{
    using CriticalParameters = BelneVel.Contracts.CriticalParameters.CriticalParameters;

    [SuppressMessage("ReSharper", "SuggestBaseTypeForParameter")]
    public class CriticalParametersAccessor : ICriticalParametersAccessor
    {
        /// <summary>
        /// Combined with krcUserConfigDirectory by all three methods that touch the file, so
        /// reading, writing and GetFilePath resolve to the same location.
        /// </summary>
        private const string CriticalParamsRelativePath = @"Common\CritParams.xml";

        private const string CriticalParamsRootMasterCrcName = "MasterChecksum";

        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// Unlike the other two dependencies this is not rejected when null; a null value surfaces
        /// as an exception from Path.Combine on first use.
        /// </summary>
        private readonly string krcUserConfigDirectory;

        private readonly ISchemaValidator schemaValidator;

        public CriticalParametersAccessor(IFileSystemAccess fileSystemAccess, ISchemaValidator schemaValidator,
                string krcUserConfigDirectory)
        {
            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            if (schemaValidator == null)
            {
                throw new ArgumentNullException("schemaValidator");
            }

            this.fileSystemAccess = fileSystemAccess;
            this.schemaValidator = schemaValidator;
            this.krcUserConfigDirectory = krcUserConfigDirectory;
        }

        public void BuildMasterChecksums(CriticalParameters criticalParameters)
        {
            // A record without a root master has nothing to compute and is left unchanged.
            if (criticalParameters.MasterNamedChecksum == null)
            {
                return;
            }

            BuildMasterChecksums(criticalParameters.MasterNamedChecksum);
        }

        public CriticalParameters GetCriticalParameters()
        {
            // A missing file yields an empty record with no root master. An unreadable file throws,
            // so callers can tell these cases apart.
            var filePath = Path.Combine(krcUserConfigDirectory, CriticalParamsRelativePath);
            if (!this.fileSystemAccess.FileExists(filePath))
            {
                return new CriticalParameters();
            }

            try
            {
                using (var stream = this.fileSystemAccess.OpenFile(filePath, FileAccess.Read))
                {
                    var criticalParams = XmlSerializerHelper.DeserializeFromStream<CriticalParameters>(stream, false);
                    // Gives a file that had no root master a root with checksum "0", so callers
                    // reading an existing file get a root master carrying the fixed name.
                    FixRootMasterChecksumName(criticalParams);
                    return criticalParams;
                }
            }
            catch
            {
                throw;
            }
        }

        public void WriteCriticalParameters(CriticalParameters criticalParameters)
        {
            var filePath = Path.Combine(krcUserConfigDirectory, CriticalParamsRelativePath);
            FixRootMasterChecksumName(criticalParameters);
            var stringContent = XmlSerializerHelper.SerializeToString(criticalParameters);
            // Validation runs before the write, so XML that fails the schema throws and the file
            // on disk is left as it was.
            this.schemaValidator.Validate(stringContent);
            this.fileSystemAccess.WriteAllText(filePath, stringContent);
        }

        public string GetFilePath()
        {
            return Path.Combine(krcUserConfigDirectory, CriticalParamsRelativePath);
        }

        private static void FixRootMasterChecksumName(CriticalParameters criticalParameters)
        {
            if (criticalParameters == null)
            {
                criticalParameters = new CriticalParameters();
            }

            if (criticalParameters.MasterNamedChecksum == null)
            {
                // The new root gets the hex text of zero, "0", so its checksum is not null when
                // serialized.
                criticalParameters.MasterNamedChecksum = new MasterNamedChecksum { Checksum = 0.ToString("X") };
            }

            criticalParameters.MasterNamedChecksum.Name = CriticalParamsRootMasterCrcName;
        }

        /// <summary>
        /// Each leaf gets its own CRC over its parsed checksum value and then its name, and the
        /// master's value is the plain sum of these. For example, per-leaf CRCs 0x10 and 0x20 give
        /// the master "30" in uppercase hex without leading zeros.
        /// </summary>
        private string BuildChecksum(IEnumerable<NamedChecksum> childChecksums)
        {
            var crc32Builder = new Crc32Builder();
            var result = 0U;
            foreach (var child in childChecksums)
            {
                // Restarting at 0 for each leaf keeps every leaf's CRC independent of the others,
                // so the order of the leaves does not change the sum.
                crc32Builder.NewCrc32(0);
                // The stored checksum text is parsed as base-16.
                crc32Builder.CalcCrc32(Convert.ToInt32(child.Checksum, 16));
                crc32Builder.CalcStringCrc32(child.Name);

                result += crc32Builder.ActualCrc32;
            }

            // A sum of zero, which includes a master with no leaves at all, is stored as an empty
            // string rather than "0".
            return result != 0 ? result.ToString("X") : string.Empty;
        }

        /// <summary>
        /// Works post-order: nested masters are recomputed first. Each master's own value comes
        /// from every leaf beneath it, collected by GetChildChecksums, and not from the nested
        /// masters' checksums.
        /// </summary>
        private void BuildMasterChecksums(MasterNamedChecksum masterChecksum)
        {
            foreach (var child in masterChecksum.MasterChecksumChildren)
            {
                BuildMasterChecksums(child);
            }

            var childChecksums = GetChildChecksums(masterChecksum);
            masterChecksum.Checksum = BuildChecksum(childChecksums);
        }

        /// <summary>
        /// Flattens the subtree depth-first: the master's direct leaves first, then each nested
        /// master's leaves in turn. Master nodes themselves are never in the result.
        /// </summary>
        private IEnumerable<NamedChecksum> GetChildChecksums(MasterNamedChecksum masterChecksum)
        {
            var childCrcs = new List<NamedChecksum>();
            childCrcs.AddRange(masterChecksum.ChecksumChildren);
            foreach (var child in masterChecksum.MasterChecksumChildren)
            {
                childCrcs.AddRange(GetChildChecksums(child));
            }

            return childCrcs;
        }
    }
}
