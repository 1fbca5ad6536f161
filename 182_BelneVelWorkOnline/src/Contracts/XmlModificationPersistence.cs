/*
 * Stores a modification tree as a hidden XML file in a repository root and reads it back. Save
 * converts the tree recursively: folders become Folder elements with their children nested, and
 * files become File elements that carry checksums. Load parses the file and rebuilds the tree
 * through AddChild, so parent links and ModificationAdded events are restored. Load returns null
 * when the file is missing or is not well-formed XML. Other failures, such as a missing required
 * attribute or an unknown element name, propagate to the caller.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;

using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

using JetBrains.Annotations;

namespace BelneVel.WorkOnline.Contracts
{
    public class XmlModificationPersistence : IModificationPersistence
    {
        public const string FileXElementType = "File";
        public const string FolderXElementType = "Folder";

        private static readonly IOutputWindow Logger = OutputWindow.GetInstance("BelneVel.WorkOnline");
        public const string FileName = "Modifications.xml";

        private readonly string modificationXmlPath;

        public XmlModificationPersistence([NotNull] string rootPath)
        {
            if (rootPath == null)
                throw new ArgumentNullException("rootPath");

            // The directory must exist at construction time, but the file inside it need not.
            if (!Directory.Exists(rootPath))
                throw new ArgumentException("Repository root path does not exist!");

            // The file is placed in the passed directory and is always named Modifications.xml
            this.modificationXmlPath = Path.Combine(rootPath, FileName);
        }

        public Modification Load()
        {
            // A missing file means no persisted state and gives null, not an empty tree.
            if (!File.Exists(this.modificationXmlPath))
                return null;

            // The file is opened for writing and closed at once, so a read-only or locked file
            // fails here with an exception before any parsing.
            this.EnsureFileIsWriteable(this.modificationXmlPath);

            try
            {
                return ReadXmlToModification(XDocument.Load(this.modificationXmlPath).Root);
            }
            catch (XmlException exception)
            {
                // Only XML syntax errors are logged and swallowed; an ArgumentException from a
                // missing attribute escapes to the caller.
                Logger.Warning("Loading the persisted modifications from '{0}' failed. Error: {1}",
                    this.modificationXmlPath, exception.ToString());
                return null;
            }
        }

        public void Save(Modification modification)
        {
            XElement root = this.TransformModificationToXElement(modification);
            new XDocument(root).SaveAsHiddenFile(this.modificationXmlPath);
        }

        internal XElement CreateXElement([NotNull] Modification modification)
        {
            // The element name encodes the node kind, and ReadXmlToModification switches on it
            // when loading.
            var element = new XElement(modification is DirectoryModification
                ? FolderXElementType
                : FileXElementType);

            // SetAttributeValue writes no attribute for a null value, so a null OriginalName is
            // simply absent from the file.
            element.SetAttributeValue("OriginalName", modification.OriginalName);
            element.SetAttributeValue("CurrentName", modification.CurrentName);
            // Type is stored as the enum's string form, which GetModificationType parses back.
            element.SetAttributeValue("Type", modification.Type);

            if (modification.OriginalPath != null)
                element.SetAttributeValue("OriginalPath", modification.OriginalPath);

            var fileModification = modification as FileModification;
            if (fileModification != null)
            {
                element.SetAttributeValue("OriginalChecksum", fileModification.OriginalChecksum);
                element.SetAttributeValue("CurrentChecksum", fileModification.CurrentChecksum);
            }

            return element;
        }

        private static DirectoryModification CreateDirectoryModificationFromXElement(XElement element)
        {
            string currentName = element.GetAttributeValue("CurrentName");
            if (currentName == null)
                throw new ArgumentException("Attribute CurrentName doesn't exist in element.");

            string originalPath = element.GetAttributeValue("OriginalPath");
            if (originalPath == null)
                throw new ArgumentException("Attribute OriginalPath doesn't exist in element.");

            // The constructor sets OriginalName to the current name, and the initializer then
            // overwrites it with the stored value, which is null when the attribute is missing.
            var result = new DirectoryModification(currentName, originalPath,
                element.GetModificationType())
            {
                OriginalName = element.GetAttributeValue("OriginalName", null)
            };

            return result;
        }

        private static FileModification CreateFileModificationFromXElement(XElement element)
        {
            string currentName = element.GetAttributeValue("CurrentName");
            if (currentName == null)
                throw new ArgumentException("Attribute CurrentName doesn't exist in element.");

            string originalPath = element.GetAttributeValue("OriginalPath");
            if (originalPath == null)
                throw new ArgumentException("Attribute OriginalPath doesn't exist in element.");

            string originalName = element.GetAttributeValue("OriginalName", null);
            string currentChecksum = element.GetAttributeValue("CurrentChecksum", null);
            string originalChecksum = element.GetAttributeValue("OriginalChecksum", null);
            ModificationType type = element.GetModificationType();

            // Missing originals fall back to the current values, and a missing checksum falls back
            // to the other one; for example, OriginalChecksum "x" alone gives both checksums "x".
            // If both checksums are absent, the constructor throws ArgumentNullException.
            return new FileModification(
                    currentName,
                    originalName ?? currentName,
                    currentChecksum ?? originalChecksum,
                    originalChecksum ?? currentChecksum,
                    originalPath,
                    type);
        }

        private static Modification ReadXmlToModification(XElement element)
        {
            // The recursion follows the XML nesting: a Folder rebuilds its children in document
            // order through AddChild, and any other element name stops the load.
            switch (element.Name.LocalName)
            {
                case FolderXElementType:
                    DirectoryModification directoryModification = CreateDirectoryModificationFromXElement(element);

                    foreach (XElement childNode in element.Elements())
                        directoryModification.AddChild(ReadXmlToModification(childNode));

                    return directoryModification;
                case FileXElementType:
                    return CreateFileModificationFromXElement(element);
                default:
                    throw new ArgumentOutOfRangeException(element.Name.LocalName, "Unknown modification kind");
            }
        }

        private void EnsureFileIsWriteable(string path)
        {
            FileStream file = File.OpenWrite(path);
            file.Close();
        }

        private XElement TransformModificationToXElement(Modification modification)
        {
            // FileModification is handled first because only directories carry children. Any other
            // subclass yields null, and XElement.Add ignores a null child.
            XElement result = this.CreateXElement(modification);

            if (modification is FileModification)
                return result;

            var directoryModification = modification as DirectoryModification;
            if (directoryModification == null)
                return null;

            // Children are written in list order, which Load reproduces.
            foreach (Modification current in directoryModification.Children)
                result.Add(this.TransformModificationToXElement(current));

            return result;
        }
    }
}
