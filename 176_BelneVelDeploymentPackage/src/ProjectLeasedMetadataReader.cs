/*
 * Finds the time a project was deployed, read from a small XML file named after the project, and
 * falls back to the project's ChangedDate when that file is missing or unreadable. Naming, the
 * existence check and loading are held as three delegates. The directory constructor wires them to
 * the root path, File.Exists and XmlDocument.Load, while the other constructor lets callers supply
 * their own. ReadDeployedTimeForProject chains them in order: build the name, check that it
 * exists, load it, then parse its DeployedDate element.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Contracts;

namespace BelneVel.DeploymentPackage
{
    public class ProjectLeasedMetadataReader
    {
        public const string PkgLtExtension = ".pkglt";
        public const string PrjLtExtension = ".prjlt";

        private readonly Func<ProjectInfo, bool, string> getMetaDataNameForProject;
        private readonly Func<string, bool> metaDatExist;
        private readonly Func<string, XmlDocument> readMetaData;

        public ProjectLeasedMetadataReader(string projectRooDirectory)
        {
            this.getMetaDataNameForProject = (p,t) => GetMetaDataNameForProject(projectRooDirectory, p, t);
            this.metaDatExist = File.Exists;
            this.readMetaData = ReadMetaData;
        }

        public ProjectLeasedMetadataReader(Func<ProjectInfo, bool, string> getMetaDataNameForProject, Func<string, bool> metaDatExist, Func<string, XmlDocument> readMetaData)
        {
            this.getMetaDataNameForProject = getMetaDataNameForProject;
            this.metaDatExist = metaDatExist;
            this.readMetaData = readMetaData;
        }

        public string GetMetaDataNameForProject(ProjectInfo prj, bool isPackage)
        {
            return getMetaDataNameForProject.Invoke(prj, isPackage);
        }

        public DateTime ReadDeployedTimeForProject(ProjectInfo prj, bool isPackage)
        {
            var meta = this.getMetaDataNameForProject.Invoke(prj, isPackage);
            // A null name or a missing file both mean there is no metadata, so the project's own
            // ChangedDate is returned.
            if (meta == null || !this.metaDatExist(meta))
                return prj.ChangedDate;

            DateTime result;
            // A load failure arrives here as a null document, which TryReadDeployedDate rejects,
            // so it also falls back to ChangedDate.
            if (!TryReadDeployedDate(readMetaData(meta), out result))
                return prj.ChangedDate;

            return result;
        }

        public static bool TryReadDeployedDate(XmlDocument doc, out DateTime dateTime)
        {
            // Every early false return leaves this value as the current time, but a failed
            // TryParse below overwrites it with DateTime.MinValue.
            dateTime = DateTime.Now;

            if (doc == null)
                return false;

            try
            {
                if (doc.DocumentElement == null)
                    return false;

                // The XPath is absolute, so it matches only when the root element itself is named
                // DeployedDate; the same element nested under another root is not found.
                var node = doc.DocumentElement.SelectSingleNode("/DeployedDate");
                if (node == null)
                    return false;

                // The invariant culture makes the stored text parse the same way whatever the
                // machine's locale is.
                return DateTime.TryParse(node.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsMetaDataExist(string meta)
        {
            return this.metaDatExist(meta);
        }

        [Pure]
        private static XmlDocument ReadMetaData(string metaDataFile)
        {
            try
            {
                var doc = new XmlDocument();
                doc.Load(metaDataFile);
                return doc;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string GetMetaDataNameForProject(string projectRooDirectory, ProjectInfo prj, bool isPackage)
        {
            // For a project named Cell1, this gives Cell1.pkglt when isPackage is true and
            // Cell1.prjlt otherwise, directly in the root directory.
            return Path.Combine(projectRooDirectory, prj.Name + (isPackage ? PkgLtExtension : PrjLtExtension));
        }
    }
}
