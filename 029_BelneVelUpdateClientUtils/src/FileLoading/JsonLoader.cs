/*
 * Handles plain JSON instruction files, claimed by a .json extension or, failing that, by content
 * whose first line starts with a brace. Loading goes to UpdateInstructionSet.LoadFromJson.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.FileLoading
{
    public class JsonLoader : IFormatLoader
    {
        private readonly HashSet<string> supportedExtensions = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            ".json"
        };

        public string Name => "JsonLoader";

        public IUpdateInstructionSet Load(string filePath)
        {
            return UpdateInstructionSet.LoadFromJson(filePath);
        }

        public bool CanLoad(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            if (extension == null)
                return false;
            if (supportedExtensions.Contains(extension))
                return true;

            return IsJson(filePath);
        }

        /// <summary>
        /// Opens the file, so a missing path throws here. An empty file gives a null first line and
        /// therefore false. Leading spaces and tabs are skipped, so "  {" counts as JSON.
        /// </summary>
        private static bool IsJson(string filePath)
        {
            using (var stream = new StreamReader(filePath, Encoding.UTF8))
            {
                string firstLine = stream.ReadLine();
                return firstLine?.TrimStart(' ', '\t').StartsWith("{") == true;
            }
        }
    }
}
