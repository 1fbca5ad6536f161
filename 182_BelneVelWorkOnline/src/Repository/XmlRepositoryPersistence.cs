using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>
    /// Persistence for RepositoryObjektAdmin.
    /// xml file where deleted repositories are saved.
    /// </summary>
    public class XmlRepositoryPersistence : IRepositoryPersistence
    {
        /// <summary>
        /// Filename of the persistence file.
        /// </summary>
        public const string FileName = "DeletedRepositories.xml";

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlRepositoryPersistence"/> class.
        /// </summary>
        /// <param name="path">
        /// The path where the persistence file should be saved.
        /// </param>
        public XmlRepositoryPersistence(string path)
        {
            // Only the path is built here; the file is not created until Save.
            this.PersistenceFile = new FileInfo(Path.Combine(path, FileName));
        }

        /// <summary>
        /// Path and filename of the persistence file.
        /// </summary>
        public FileInfo PersistenceFile { get; }

        /// <summary>
        /// Load the deleted repository names from xml file.
        /// </summary>
        /// <returns>
        /// Enumerable of deleted repositories.
        /// </returns>
        public IEnumerable<string> Load()
        {
            var deletedRepositoryNames = new List<string>();

            // A missing file means nothing has been deleted yet, and an empty list is returned.
            if (!this.PersistenceFile.Exists)
            {
                return deletedRepositoryNames;
            }
            XElement root;
            // An unreadable file is deleted by TryLoad, so the list starts over empty and the next
            // Save rebuilds it.
            if (!this.TryLoad(this.PersistenceFile.FullName, out root))
            {
                return deletedRepositoryNames;
            }

            // Descendants finds Deleted elements at any depth, not only those directly under the
            // root.
            var deleted = root.Descendants("Deleted");
            deletedRepositoryNames.AddRange(deleted.Select(d => d.GetAttributeValue("Name")));
            return deletedRepositoryNames;
        }

        /// <summary>
        /// Save the deleted repository names to XML file. The file is
        /// created in case it does not exist. If it exists it will be
        /// overwritten.
        /// </summary>
        /// <param name="repositoryNames">
        /// The full path of all deleted repositories.
        /// </param>
        public void Save(IEnumerable<string> repositoryNames)
        {
            var repositories = new XElement("Repositories");

            // Names are written in the order given, without removing duplicates.
            foreach (var repositoryName in repositoryNames)
            {
                var deleted = new XElement("Deleted");
                deleted.SetAttributeValue("Name", repositoryName);
                repositories.Add(deleted);
            }

            var document = new XDocument(repositories);
            // The whole file is rewritten each time, so passing an empty list clears every stored
            // name.
            document.SaveAsHiddenFile(this.PersistenceFile.FullName);
        }


        private bool TryLoad(string filePath, out XElement xElement)
        {
            try
            {
                xElement = XElement.Load(filePath);
                return true;
            }
            catch (XmlException)
            {
                try
                {
                    // The corrupt file is removed so the next Load does not fail the same way
                    // again.
                    File.Delete(filePath);
                }
                catch (Exception)
                {
                    // Couldn't do much here too... Forwarded Ex from Load gives more information than this...
                }
                xElement = null;
                return false;
            }
        }
    }
}
