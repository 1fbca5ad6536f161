/*
 * Builds a FilesIndex from an XML document in three passes over the root's children. Map entries
 * give id-to-string pairs, file entries refer to those ids for their name and paths, and each
 * version lists file ids separated by semicolons. The passes must run in that order, because each
 * one resolves ids from the previous pass's dictionary. File objects are shared, so a file listed
 * in several versions is a single instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.ControllerFiles.Index
{
    internal static class IndexExtensions
    {
        internal static FilesIndex LoadXmlV2(string filePath) => LoadXmlV2(XDocument.Load(filePath));

        internal static FilesIndex DeserializeXml(this Stream stream) => LoadXmlV2(XDocument.Load(stream));

        private static FilesIndex LoadXmlV2(XDocument doc)
        {
            IDictionary<int, string> indexKeyMap = GetIndexKeyMap(doc.Root?.Element("map"));
            IDictionary<int, FileIndex> fileMap = GetIndexFileMap(doc.Root?.Element("files"), indexKeyMap);

            FilesIndex index = new FilesIndex
            {
                Versions = new List<VersionIndex>()
            };

            // A document without a versions element fails here with NullReferenceException.
            foreach (XElement versionElement in doc.Root.Element("versions").Elements("version"))
            {
                VersionIndex version = new VersionIndex
                {
                    VersionString = GetAttributeValue(versionElement, "v")
                };

                // For example, the text "7;9" yields the files with ids 7 and 9, in that order; an
                // unknown id throws KeyNotFoundException, and empty text throws FormatException.
                version.Files = versionElement.Value.Split(';')
                    .Select(i => fileMap[int.Parse(i)])
                    .ToList();

                index.Versions.Add(version);
            }

            return index;
        }

        private static IDictionary<int, FileIndex> GetIndexFileMap(
            XElement fileElemenmt,
            IDictionary<int, string> indexKeyMap)
        {
            // The capacity only presizes the dictionary; a repeated file id makes Add throw
            // ArgumentException.
            Dictionary<int, FileIndex> fileMap = new Dictionary<int, FileIndex>(5000);

            foreach (XElement fileElement in fileElemenmt.Elements("f"))
            {
                int indexId = fileElement.GetIntAttributeValue("i");
                int nameIndex = fileElement.GetIntAttributeValue("n");
                int relativeIndex = fileElement.GetIntAttributeValue("r");
                int pathIndex = fileElement.GetIntAttributeValue("a");

                // Hint:
                // The Index stored on the xml element contains the offset already stored in this dictionary.
                fileMap.Add(
                    indexId,
                    new FileIndex
                    {
                        Name = indexKeyMap[nameIndex],
                        RelativePath = indexKeyMap[relativeIndex],
                        AbsolutePath = indexKeyMap[pathIndex]
                    });
            }

            return fileMap;
        }

        /// <summary>
        /// Reads every m element's integer i and its string f; a repeated i throws
        /// ArgumentException, and a missing attribute throws KeyNotFoundException.
        /// </summary>
        private static IDictionary<int, string> GetIndexKeyMap(XContainer mapElement)
        {
            Dictionary<int, string> indexKeyMap = new Dictionary<int, string>(5000);

            foreach (XElement mapEntry in mapElement.Elements("m"))
            {
                int indexId = mapEntry.GetIntAttributeValue("i");
                string path = GetAttributeValue(mapEntry, "f");

                indexKeyMap.Add(indexId, path);
            }

            return indexKeyMap;
        }
        
        /// <summary>
        /// Parses with the invariant culture, so a non-integer value throws FormatException.
        /// </summary>
        private static int GetIntAttributeValue(this XElement element, string name) =>
                    int.Parse(element.GetAttributeValue(name), System.Globalization.CultureInfo.InvariantCulture);
        
        /// <summary>
        /// Throws KeyNotFoundException naming the attribute and the element instead of returning
        /// null.
        /// </summary>
        private static string GetAttributeValue(this XElement element, string name)
        {
            XAttribute attribute= element.Attribute(name);
            
            if (attribute == null)
            {
                throw new KeyNotFoundException($"Attribute {name} not found on {element}.");
            }

            return attribute.Value;
        }
    }
}
