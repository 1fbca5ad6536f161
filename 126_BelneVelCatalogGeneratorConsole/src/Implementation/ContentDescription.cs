namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml.Linq;

    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.CoreUtil.ExtensionMethods;

    /// <summary>
    /// Represents an atom tool description
    /// </summary>
    [DebuggerDisplay("Name={Name}, TypeString={TypeString}")]
    internal class ContentDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContentDescription"/> class
        /// </summary>
        /// <param name="toolElement">Element containing the atom tool data</param>
        /// <param name="folderName">Folder name of the atom tool data</param>
        internal ContentDescription(XElement toolElement, string folderName)
        {
            // When the element has no Name attribute, the element's own local name becomes the
            // tool name, so a tool never ends up without a name.
            Name = toolElement.GetAttributeValue("Name", toolElement.Name.LocalName);
            Folder = folderName;

            // Type string is optional, default value is "BelneVel.Atoms.PhysicalObject.IPhysicalObject, BelneVel.Atoms"
            TypeString = toolElement.GetAttributeValue("Type", "BelneVel.Atoms.PhysicalObject.IPhysicalObject, BelneVel.Atoms");
            Icon = toolElement.GetAttributeValue<string>("Icon", null);
            // Type.GetType returns null rather than throwing when the type string cannot be
            // resolved, so Type may be null here even though TypeString is set.
            Type = Type.GetType(TypeString);

            // Descendants searches the whole subtree, so Tcp elements nested at any depth under
            // the tool are collected, not only direct children.
            IEnumerable<TcpDescription> tcpDescriptions = toolElement.Descendants("Tcp").Select(x => new TcpDescription(x));
            // The query is copied into a list at once, so each TcpDescription is built exactly
            // once here instead of on every enumeration.
            Tcps = new List<TcpDescription>(tcpDescriptions);

            // Like the Tcp query, this collects Base elements at every depth below the tool
            // element.
            IEnumerable<BaseDescription> baseDescriptions = toolElement.Descendants("Base").Select(x => new BaseDescription(x));
            Bases = new List<BaseDescription>(baseDescriptions);

            LoadData = toolElement.GetLoadData("LoadData");
        }

        /// <summary>
        /// Gets the load data for the physical object
        /// </summary>
        public LoadData LoadData { get; private set; }

        /// <summary>
        /// Gets the name of the atom tool
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Gets the tcp descriptions
        /// </summary>
        internal IList<TcpDescription> Tcps { get; private set; }

        /// <summary>
        /// Gets the base descriptions
        /// </summary>
        internal IList<BaseDescription> Bases { get; private set; }

        /// <summary>
        /// Gets the System.Type of the atom tool
        /// </summary>
        internal Type Type { get; private set; }

        /// <summary>
        /// Gets the string representation of the System.Type
        /// </summary>
        internal string TypeString { get; private set; }

        /// <summary>
        /// Gets the icon associated to the atom tool
        /// </summary>
        internal string Icon { get; private set; }

        /// <summary>
        /// Gets the folder where the icon is located
        /// </summary>
        internal string Folder { get; private set; }
    }
}
