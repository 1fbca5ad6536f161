/*
 * Describes a .kop option package file. The constructor opens the archive twice right away, once
 * to read the name and version from MetaData.xml and once to look for CodeGeneration entries, so
 * errors in the archive or the XML surface during construction. Only the icon is built on first
 * use, and it is then cached. Create copies the file unchanged under its own file name.
 */
using BelneVel.Update.Core.Packages;
using BelneVel.Update.PackageUtils.Resources;
using System;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;

namespace BelneVel.Update.PackageUtils
{
    public class LazyKopPackage : ILazyPackage
    {
        private readonly string kopFilePath;
        private PackageIcon icon;

        public LazyKopPackage(string kopFilePath)
        {
            this.kopFilePath = kopFilePath ?? throw new ArgumentNullException(nameof(kopFilePath));
            PackageFileName = Path.GetFileName(kopFilePath);
            PackageType = "option";
            PackageFormat = "kop";
            // If MetaData.xml has no root, no Name or no Version element, PackageName and
            // PackageVersion stay null.
            if (TryGetNameAndVersion(kopFilePath, out var name, out var version))
            {
                PackageName = name;
                PackageVersion = version;
            }

            ContainsCodeGeneration = HasCodeGenerationEntries(kopFilePath);
        }

        /// <summary>
        /// Gets a value indicating whether the option brings code generation parts (entries in its
        /// CodeGeneration folder).
        /// </summary>
        public bool ContainsCodeGeneration { get; }

        public string PackageFileName { get; }

        public string PackageFormat { get; }

        public string PackageName { get; }

        public string PackageType { get; }

        public string PackageVersion { get; }

        public string PackagePath => kopFilePath;

        public bool CreationRequired => false;

        public string CreationSourcePath => null;

        public IPackageIcon Icon
        {
            // Built once on first read and kept in the icon field, with the kop icon resource
            // opener passed along with the path.
            get { return icon ?? (icon = PackageIcon.FromPath(kopFilePath, ResourceStreams.OpenKopIconStream)); }
        }

        public string Create(string destinationDirectory)
        {
            var newFilePath = Path.Combine(destinationDirectory, PackageFileName);
            File.Copy(kopFilePath, newFilePath);

            return newFilePath;
        }

        /// <summary>
        /// Looks up the child in the parent's namespace, so metadata written with a default
        /// namespace is still found by its plain local names.
        /// </summary>
        public static XElement GetElement(XElement element, string name)
        {
            return element.Element(element.Name.Namespace + name);
        }

        /// <summary>
        /// Returns -1 when the element is missing, empty or not an integer; for example,
        /// &lt;Minor&gt;x&lt;/Minor&gt; yields -1 and &lt;Minor&gt;3&lt;/Minor&gt; yields 3.
        /// </summary>
        private int GetElemetValue(XElement parentElement, string name)
        {
            var element = GetElement(parentElement, name);
            if (string.IsNullOrEmpty(element?.Value))
            {
                return -1;
            }

            if (!int.TryParse(element.Value, out var value))
            {
                return -1;
            }

            return value;
        }

        private static bool HasCodeGenerationEntries(string kopPath)
        {
            using (var zip = ZipFile.OpenRead(kopPath))
            {
                foreach (var entry in zip.Entries)
                {
                    // Separators are normalised first, so entries stored with backslashes, such as
                    // "CodeGeneration\a.xml", also count; the prefix match ignores case.
                    if (entry.FullName.Replace('\\', '/').StartsWith("CodeGeneration/", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool TryGetNameAndVersion(string kopPath, out string name, out string version)
        {
            using (var zip = ZipFile.OpenRead(kopPath))
            using (var metaDataStream = zip.GetEntry("MetaData.xml").Open())
            {
                var document = XDocument.Load(metaDataStream, LoadOptions.SetBaseUri);
                var metaData = document.Root;

                if (metaData == null)
                {
                    name = null;
                    version = null;
                    return false;
                }

                name = GetElement(metaData, "Name")?.Value;

                if (name == null)
                {
                    version = null;
                    return false;
                }

                var xVersion = GetElement(metaData, "Version");
                if (xVersion == null)
                {
                    version = null;
                    return false;
                }

                // Missing numeric parts become -1 instead of failing. The Build element fills the
                // patch position, and Revision is passed as the fourth argument.
                var major = GetElemetValue(xVersion, "Major");
                var minor = GetElemetValue(xVersion, "Minor");
                var patch = GetElemetValue(xVersion, "Build");
                var preRelaseLabel = GetElemetValue(xVersion, "Revision");
                var appendix = metaData.Element(XName.Get("VersionAppendix"))?.Value;

                var parsedVersion = new PackageVersion(major, minor, patch, preRelaseLabel, null, appendix);
                version = parsedVersion.ToString();

                return true;
            }
        }
    }
}
