/*
 * Handles XML instruction files, claimed by a .xml extension or, failing that, by content whose
 * first line starts with an angle bracket. Loading goes to UpdateInstructionSet.LoadFromXml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.FileLoading
{
    public class XmlLoader : IFormatLoader
    {
        private readonly HashSet<string> supportedExtensions = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            ".xml"
        };

        public string Name => "XmlLoader";

        public IUpdateInstructionSet Load(string filePath)
        {
            return UpdateInstructionSet.LoadFromXml(filePath);
        }

        public bool CanLoad(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            if (extension == null)
                return false;
            if (supportedExtensions.Contains(extension))
                return true;

            return IsXml(filePath);
        }

        /// <summary>
        /// Opens the file, so a missing path throws here; an empty file gives false. Leading spaces
        /// and tabs are skipped, so an indented "&lt;?xml" line counts.
        /// </summary>
        private static bool IsXml(string filePath)
        {
            using (var stream = new StreamReader(filePath, Encoding.UTF8))
            {
                string firstLine = stream.ReadLine();
                return firstLine?.TrimStart(' ', '\t').StartsWith("<") == true;
            }
        }
    }
}
