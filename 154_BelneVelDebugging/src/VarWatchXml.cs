/*
 * Wraps an XML file of Var elements under a Vars root, which stands in for live variable values.
 * Watched names are added as visible nodes, removed names are only hidden, and
 * VariableWatcherLocal reads values from the node text or from child elements. The constructor
 * only makes sure the file exists. Reload must be called before Root, GetNode, AddNode or DelNode,
 * because those work on the document Reload loads. Loads and saves retry on IOException with 250
 * ms pauses, so brief contention with another writer does not fail at once.
 */
namespace BelneVel.Debugging
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using BelneVel.Contracts.DataAccess;

    public class VarWatchXml
    {
        private readonly FileInfo xmlFile;

        private XDocument xdoc;

        public VarWatchXml(string xmlPath)
        {
            xmlFile = xmlFile ?? new FileInfo(xmlPath);
            Init();
        }

        public string Directory
        {
            get { return Path.GetDirectoryName(xmlFile.FullName); }
        }

        public XElement Root
        {
            get { return xdoc.Root; }
        }

        /// <summary>
        /// Add variable Node
        /// </summary>
        /// <param name="dataIdentifier">
        /// The data Identifier.
        /// </param>
        /// <returns>
        /// The <see cref="XElement"/>.
        /// </returns>
        public XElement AddNode(DataIdentifier dataIdentifier)
        {
            var node = GetNode(dataIdentifier);
            if (node == null)
            {
                // A new node gets empty text, its name, and IsArray set when the name ends in
                // "[]"; for example "AXIS[]" becomes an array node whose child elements are read
                // as components.
                node = new XElement("Var", string.Empty);
                node.SetAttributeValue("Name", dataIdentifier.Name);
                node.SetAttributeValue("IsArray", dataIdentifier.Name.EndsWith("[]"));

                Root.Add(node);
            }

            // Set on every call, so re-adding a hidden node makes it visible again; each add
            // writes the whole document back to disk.
            node.SetAttributeValue("Visible", true); // always visible
            Save();
            return node;
        }

        /// <summary>
        /// Remove variable Node from xml. Only make the node invisible
        /// </summary>
        /// <param name="dataIdentifier">
        /// The data Identifier.
        /// </param>
        public void DelNode(DataIdentifier dataIdentifier)
        {
            var node = GetNode(dataIdentifier);
            if (node != null)
            {
                // Hiding keeps the node and its value in the file, so a later AddNode with the
                // same name reuses it.
                node.SetAttributeValue("Visible", false);
                Save();
            }
        }

        /// <summary>
        /// Get variable Node from xml.
        /// </summary>
        /// <param name="dataIdentifier">
        /// The data Identifier.
        /// </param>
        /// <returns>
        /// The <see cref="XElement"/>.
        /// </returns>
        public XElement GetNode(DataIdentifier dataIdentifier)
        {
            // Matches on Name alone and does not compare the identifier's Path, so two identifiers
            // with equal names share one node; returns null when nothing matches.
            return Root.Document.Descendants("Vars").Elements("Var")
                .FirstOrDefault(e => (string)e.Attribute("Name") == dataIdentifier.Name);
        }

        /// <summary>
        ///  Creates an xml document for simulating variable watch.
        /// </summary>
        public void Init()
        {
            // Refresh is needed because FileInfo caches Exists. An existing file is left
            // untouched; otherwise an empty Vars root with a comment is written.
            xmlFile.Refresh();

            if (!xmlFile.Exists)
            {
                string fileName = xmlFile.FullName;

                var xws = new XmlWriterSettings();
                xws.Indent = true;  //インデント
                xws.CloseOutput = true;

                using (var w = XmlWriter.Create(fileName, xws))
                {
                    w.WriteStartDocument();
                    w.WriteComment("simulate variables in FCT");
                    w.WriteStartElement("Vars");
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }
            }
        }

        /// <summary>
        /// ファイルを読み込み、Xドキュメントを作成する
        /// </summary>
        /// <param name="retry">
        /// The retry.
        /// </param>
        /// <returns>
        /// The <see cref="VarWatchXml"/>.
        /// </returns>
        public VarWatchXml Reload(int retry = 3)
        {
            try
            {
                Init();
                xdoc = XDocument.Load(xmlFile.FullName);
                return this;
            }
            catch (IOException)
            {
                // Allows up to retry further attempts, 250 ms apart; with the default of 3, four
                // loads are tried before the IOException is rethrown.
                if (retry > 0)
                {
                    Thread.Sleep(250);
                    return Reload(retry - 1);

                }
                throw;
            }
        }

        public void Save()
        {
            // Makes three attempts, 250 ms apart, and then gives up with
            // InvalidOperationException; exceptions other than IOException pass through at once.
            for (int i = 3; i > 0; i--)
            {
                try
                {
                    xdoc.Save(xmlFile.FullName);
                    return;
                }
                catch (IOException)
                {
                    Thread.Sleep(250);
                }
            }
            throw new System.InvalidOperationException("Could not access file for save");
        }
    }
}
