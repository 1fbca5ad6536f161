/*
 * Reads an update instruction set out of a zip archive by picking the entries whose names end in
 * .json or .scatterJob. When there is exactly one such entry, it is deserialized straight into
 * UpdateInstructionSet. When there are several, each is tried in archive order through
 * UpdateInstructionSet.LoadFromJson, and the first that parses wins; each failure is logged as a
 * warning. No matching entry, or none that parses, ends in FormatException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Landalia.Logging;
using BelneVel.Update.Core;
using Newtonsoft.Json;

namespace BelneVel.Update.ClientUtils.FileLoading
{
    public class CompressedFileLoader : IFormatLoader
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<CompressedFileLoader>();

        /// <summary>
        /// Extensions are compared case-insensitively, so "pkg.ZIP" passes CanLoad just like
        /// "pkg.zip".
        /// </summary>
        private readonly HashSet<string> supportedExtensions = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            ".zip",
            ".rar",
            ".7z",
            ".nupkg",
            ".scatterPackage"
        };

        public string Name => "CompressedFileLoader";

        public IUpdateInstructionSet Load(string filePath)
        {
            using (var archive = ZipFile.OpenRead(filePath))
            {
                var relevantFiles = archive.Entries.Where(IsSupportedExtension).ToArray();

                if (relevantFiles.Length == 0)
                    throw new FormatException($"The file {filePath} is not a valid instruction file");

                // A single candidate is deserialized without a try/catch, so its parse errors
                // reach the caller rather than becoming the FormatException below.
                if (relevantFiles.Length == 1)
                {
                    using (var reader = new StreamReader(relevantFiles[0].Open()))
                    {
                        string content = reader.ReadToEnd();
                        return JsonConvert.DeserializeObject<UpdateInstructionSet>(content);
                    }
                }

                // Reached only with two or more candidates; the first one that loads returns at
                // once and ends the loop.
                foreach (var relevantFile in relevantFiles)
                {
                    try
                    {
                        using (var input = relevantFile.Open())
                        {
                            var instructionSet = UpdateInstructionSet.LoadFromJson(input);
                            return instructionSet;
                        }
                    }
                    catch (Exception)
                    {
                        logger.Warn($"Tried loading the file {relevantFile.FullName} as instruction file failed");
                    }
                }
            }

            // Thrown after the archive has been disposed, once every candidate has failed to load.
            throw new FormatException($"The file {filePath} is not a valid instruction file");
        }

        public bool CanLoad(string filePath)
        {
            string extension = Path.GetExtension(filePath);

            // Path.GetExtension gives null only for a null path, and an empty string for a name
            // without an extension, which the set never contains, so both cases give false.
            return extension != null && supportedExtensions.Contains(extension);
        }

        /// <summary>
        /// Matches against the entry's full path, so entries in subfolders count too; case is
        /// ignored.
        /// </summary>
        private static bool IsSupportedExtension(ZipArchiveEntry e)
        {
            if (e.FullName.EndsWith(".json", StringComparison.InvariantCultureIgnoreCase))
                return true;
            if (e.FullName.EndsWith(".scatterJob", StringComparison.InvariantCultureIgnoreCase))
                return true;

            return false;
        }
    }
}
