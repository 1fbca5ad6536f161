/*
 * Resolves mapping entries for ids from mapping files under MappingPath, and answers whether an id
 * is listed for ignoring. A lookup first searches the cached KRob mapping document. If that finds
 * nothing, it reads a per-id file chosen by BuildFileInfo, which walks from the id's own file to
 * its base SAP id file and then to the general mapping file. The KRob and ignore documents load on
 * first use and stay cached until MappingPath changes, while per-id files are reread on every
 * lookup. Before the KRob file or a per-id file is used, its text is checked line by line against
 * a serialization round trip.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Implementation
{
    internal class MappingReader : LightWeightService, IMappingReader
    {
        private const string GeneralMappingName = "generalMapping";
        
        private const string IgnoreMappingName = "ignoreMapping";

        private const string KRobMappingName = "KRobMapping";
        
        /// <summary>
        /// These two caches fill on first use and are both cleared whenever MappingPath gets a
        /// different value.
        /// </summary>
        private MappingDocument ignoreMappingDocument;
        private MappingDocument kRobMappingDocument;
        private string mappingPath;

        public MappingReader(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }

        public string MappingPath
        {
            get
            {
                return mappingPath;
            }
            set
            {
                // Assigning the same path keeps the cached documents. Only a real change drops
                // them, so the next lookup reloads from the new folder.
                if (mappingPath != value)
                {
                    mappingPath = value;
                    ResetMappingCache();
                }
            }
        }

        private void ResetMappingCache()
        {
            kRobMappingDocument = null;
            ignoreMappingDocument = null;
        }

        public bool CanIgnore(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            // The id is trimmed before the empty check, so an id of only whitespace is rejected as
            // empty and surrounding spaces never reach the match.
            id = id.Trim();
            if (id == string.Empty)
            {
                throw new ArgumentException("Id must not be empty!", "id");
            }

            // A missing ignore file yields false rather than an error. An entry counts if it
            // matches the id itself or equals the id's base SAP id, so listing a base id also
            // ignores full ids that reduce to it.
            return IgnoreMappingDocument != null
                && IgnoreMappingDocument.Mappings.Any(m => IdHelper.IdMatched(id, m) || m.Id == IdHelper.GetBaseSapId(id));
        }

        public Mapping CreateMapping(string id)
        {
            return this.CreateMapping(id, string.Empty);
        }
        public Mapping CreateMapping(string id, string description)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            id = id.Trim();
            if (id == string.Empty)
            {
                throw new ArgumentException("Id must not be empty!", "id");
            }

            // SingleOrDefault throws if more than one KRob entry matches. A found entry is the
            // cached instance itself, so a Description filled in here persists for later calls on
            // the same path. An existing description, even an empty one, is kept.
            var mapping = KRobMappingDocument.Mappings.SingleOrDefault(m => IdHelper.IdMatched(id, m));
            if (mapping != null)
            {
                if (mapping.Description == null)
                {
                    mapping.Description = description;
                }
                return mapping;
            }

            // With no KRob hit, the lookup falls back to whichever file BuildFileInfo picks: the
            // id's own file, its base SAP id file, or the general mapping file.
            var fileInfo = BuildFileInfo(id);
            if(fileInfo.Exists)
            {
                CheckMapping(fileInfo);

                // The file is deserialized again after the check and the document is not cached,
                // so each call gets fresh objects.
                var mappingDocument = DataContractSerializerHelper.DeserializeFromFile<MappingDocument>(fileInfo.FullName);
                if (mappingDocument != null)
                {
                    // Unlike the KRob lookup, the first match wins and an entry for the base SAP
                    // id also qualifies. Its Id is then overwritten with the requested id, so the
                    // caller sees the full id. The result is null when no entry matches.
                    var foundMapping = mappingDocument.Mappings.FirstOrDefault(m => IdHelper.IdMatched(id, m) || m.Id == IdHelper.GetBaseSapId(id));
                    if (foundMapping != null)
                    {
                        foundMapping.Id = id;
                        if (foundMapping.Description == null)
                        {
                            foundMapping.Description = description;
                        }
                    }
                    return foundMapping;
                }
            }
            
            return null;
        }
        
        public Mapping CreateMapping(string id, string description, string articleNumber)
        {
            var mapping = CreateMapping(id, description);
            // The article number is only filled in for element mappings whose number is still null
            // or empty. Other mapping kinds and a null result pass through unchanged.
            var elementMapping = mapping as ElementMapping;
            if (elementMapping != null && string.IsNullOrEmpty(elementMapping.ArticelNumber))
            {
                elementMapping.ArticelNumber = articleNumber;
            }
            return mapping;
        }

        /// <summary>
        /// When the ignore file is absent the field stays null, so the file is probed again on each
        /// call. Unlike the other files, its content is not round-trip checked.
        /// </summary>
        private MappingDocument IgnoreMappingDocument
        {
            get
            {
                if (ignoreMappingDocument == null)
                {
                    var fileInfo = BuildFileInfo(IgnoreMappingName);
                    if (fileInfo.Exists)
                    {
                        ignoreMappingDocument = DataContractSerializerHelper.DeserializeFromFile<MappingDocument>(fileInfo.FullName);
                    }
                }
                return ignoreMappingDocument;
            }
        }

        private MappingDocument KRobMappingDocument
        {
            get
            {
                // ReadKRobMapping runs before any per-id file is read, so a missing or invalid
                // KRob file makes every CreateMapping call throw.
                return kRobMappingDocument ?? (kRobMappingDocument = ReadKRobMapping());
            }
        }
        
        /// <summary>
        /// Rejects a mapping file whose text has a line that does not reappear in the re-serialized
        /// document, that is, content the deserializer dropped or changed. Each trimmed, non-empty
        /// line must occur somewhere in the serialized text. The first line that does not raises
        /// InvalidMappingFile with the file name, line number and line text.
        /// </summary>
        private static void CheckMapping(FileInfo fileInfo)
        {
            var filecontent = FileContentAsString(fileInfo);

            var mappingDocument = DataContractSerializerHelper.DeserializeFromString<MappingDocument>(filecontent);
            if (mappingDocument == null)
            {
                throw new NullReferenceException(string.Format("Could not deserialize mapping file: {0}", fileInfo.Name));
            }
            var serializedData = DataContractSerializerHelper.SerializeToString(mappingDocument);
            // The reported line number is a position among non-empty entries, because
            // RemoveEmptyEntries drops blank lines before counting.
            var lines = filecontent.Split(new[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);

            var noMatches = false;
            var lastFoundLine = string.Empty;
            var lineCount = -1;

            for (var i = 0; i < lines.Length; i++)
            {
                var lineString = lines[i];

                lineString = lineString.Trim();

                if(lineString == string.Empty)
                    continue;

                //if there are two mapping entries in one line...thing that it is not happy so we will ignore this lines
                if(lineString.Contains("><"))
                    continue;

                if(lineString.Contains("<!--"))
                {
                    var startComment = lineString.IndexOf("<!--", StringComparison.Ordinal);
                    // Example: for "<!-- x -->" the comment starts at 0 and "-->" at 7, so
                    // endComment is 10, equal to the line length, and the line is skipped as a
                    // pure comment.
                    var endComment = lineString.IndexOf("-->", startComment, StringComparison.Ordinal) + 3;

                    if (startComment == 0 && endComment == lineString.Length)
                    {
                        // only comment line
                        continue;
                    }

                    // Otherwise only the comment is cut out, and the markup left on the line is
                    // still checked.
                    lineString = lineString.Remove(startComment, Math.Max(endComment - startComment, 0));

                    if (lineString == string.Empty)
                    {
                        continue;
                    }
                }

                // This is a plain substring test against the whole serialized text, so the line
                // only has to appear somewhere, not at a matching position.
                var match = serializedData.Contains(lineString);

                if(match)
                    continue;

                noMatches = true;
                lineCount = i + 1;
                lastFoundLine = lineString;

                break;
            }

            if (noMatches)
                throw MessageHelper.CreateException(ExceptionSource.Application, ProjectGeneratorErrorCode.InvalidMappingFile, fileInfo.Name, lineCount.ToString(System.Globalization.CultureInfo.InvariantCulture), lastFoundLine);
        }

        /// <summary>
        /// Returns an empty string for a missing file. The file is read as UTF-8 with shared read
        /// access.
        /// </summary>
        private static string FileContentAsString(FileInfo fi)
        {
            var filecontent = string.Empty;
            if (fi.Exists)
            {
                using (var stream = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    filecontent = reader.ReadToEnd();
                }
            }
            return filecontent;
        }

        /// <summary>
        /// Decides which file serves an id. An existing file is used as is, and the three named
        /// files are returned even when absent, except that a missing general or KRob file throws.
        /// Any other id without a file retries: a full SAP id with its base SAP id, anything else
        /// with the general mapping, which ends the chain by being returned or throwing.
        /// </summary>
        private FileInfo BuildFileInfo(string id)
        {
            var mappingFileInfo = new FileInfo(GetMappingFullName(id));
            if (mappingFileInfo.Exists || id == GeneralMappingName || id == IgnoreMappingName || id == KRobMappingName)
            {
                if (id == GeneralMappingName && !mappingFileInfo.Exists)
                {
                    throw MessageHelper.CreateException(ExceptionSource.Application, ProjectGeneratorErrorCode.GeneralMappingFileNotFound, mappingFileInfo.FullName);
                }
                if (id == KRobMappingName && !mappingFileInfo.Exists)
                {
                    throw MessageHelper.CreateException(ExceptionSource.Application, ProjectGeneratorErrorCode.KRobMappingFileNotFound, mappingFileInfo.FullName);
                }
                return mappingFileInfo;
            }
            return BuildFileInfo(IdHelper.IsFullSapId(id) ? IdHelper.GetBaseSapId(id) : GeneralMappingName);
        }

        private string GetMappingFullName(string id)
        {
            // MappingPath must be set before any lookup, and IdHelper supplies the file name.
            return Path.Combine(MappingPath, IdHelper.GetSapIdPathNameWithExtension(id));
        }

        private MappingDocument ReadKRobMapping()
        {
            // A missing KRob file throws inside BuildFileInfo, and a file failing the round-trip
            // check throws in CheckMapping. The result is cached by KRobMappingDocument.
            var fileInfo = BuildFileInfo(KRobMappingName);
            CheckMapping(fileInfo);
            return DataContractSerializerHelper.DeserializeFromFile<MappingDocument>(fileInfo.FullName);
        }
    }
}
