using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The FDT project: the root node, whose children are the top-level DTMs (the bus masters). It is stored as a
    /// whole with the binary formatter, each DTM with the data it saved.
    /// </summary>
    [Serializable]
    public class FdtProject : DtmProxy, IProject
    {
        public FdtProject(string name)
            : base(name)
        {
            this.Date = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
            this.Version = "1.0";
        }

        public string Date { get; set; }

        public bool IsUniqueNames
        {
            get { return !string.IsNullOrEmpty(this.UniqueNamesPattern); }
        }

        /// <summary>
        /// Unsaved changes; not written into the project file, so an opened project starts unchanged.
        /// </summary>
        [field: NonSerialized]
        public bool ProjectChanged { get; set; }

        public string UniqueNamesPattern { get; set; }

        public new string Version { get; set; }

        public override bool IsRoot
        {
            get { return true; }
        }

        /// <summary>
        /// Reads a project written by <see cref="Save"/>.
        /// </summary>
        /// <exception cref="System.Runtime.Serialization.SerializationException">The stream holds no project.</exception>
        public static IProject Load(Stream stream)
        {
            return (IProject)CreateFormatter().Deserialize(stream);
        }

        /// <summary>
        /// Writes the project with the data its DTMs saved last.
        /// </summary>
        public static void Save(IProject project, Stream stream)
        {
            CreateFormatter().Serialize(stream, project);
        }

        /// <summary>
        /// The project's own data, as the project has no DTM.
        /// </summary>
        public override string GetParametersAsString()
        {
            return new XElement("FdtProject", new XAttribute("name", this.Name ?? string.Empty), new XAttribute("version", this.Version ?? string.Empty),
                new XAttribute("date", this.Date ?? string.Empty), new XAttribute("notes", this.Notes ?? string.Empty)).ToString();
        }

        public void Add(IDtmProxy dtmProxy, bool notify)
        {
            var node = (DtmProxy)dtmProxy;
            node.SetParent(this);
            this.ChildList.Add(node);
            this.ProjectChanged = true;
            if (notify)
            {
                this.Container?.OnTopologyChanged(this);
            }
        }

        /// <summary>
        /// Takes the node out of the project; false when it is not a device of the project.
        /// </summary>
        public bool Remove(IProjectNode projectNode, bool withChildren, bool notify)
        {
            var node = (DtmProxy)projectNode;
            if (!this.ChildList.Remove(node))
            {
                return false;
            }

            if (!withChildren)
            {
                // The devices below move up to the project.
                foreach (FdtChannelProxy channel in node.ChildList.OfType<FdtChannelProxy>())
                {
                    foreach (DtmProxy child in channel.ChildList.Cast<DtmProxy>())
                    {
                        this.ChildList.Add(child);
                        child.SetParent(this);
                    }

                    channel.ChildList.Clear();
                }
            }

            node.SetParent(null);
            this.ProjectChanged = true;
            if (notify)
            {
                this.Container?.OnTopologyChanged(this);
            }

            return true;
        }

        public void Add(IDtmProxy dtmProxy, int index, bool notify)
        {
            var node = (DtmProxy)dtmProxy;
            node.SetParent(this);
            this.ChildList.Insert(index < 0 || index > this.ChildList.Count ? this.ChildList.Count : index, node);
            this.ProjectChanged = true;
            if (notify)
            {
                this.Container?.OnTopologyChanged(this);
            }
        }

        public bool IsUnique(string name)
        {
            return !this.AllNodes().Any(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void EnforceUniqueNames()
        {
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DtmProxy node in this.AllNodes())
            {
                string name = node.Name;
                for (int i = 1; names.Contains(name); i++)
                {
                    name = node.Name + "_" + i.ToString(CultureInfo.InvariantCulture);
                }

                names.Add(name);
                node.Name = name;
            }
        }

        /// <summary>
        /// The project takes any usable DTM as a top-level node.
        /// </summary>
        public override bool CanAdd(IProjectNode child, ref string statusMessage)
        {
            return ProjectNodeRules.CanBeChild(this, child, ref statusMessage);
        }

        public override bool CanAddAny(ref string statusMessage)
        {
            return true;
        }

        public override bool CanCopy(ref string statusMessage)
        {
            statusMessage = "The project cannot be copied.";
            return false;
        }

        public override bool CanPaste(ref string statusMessage)
        {
            return ProjectNodeRules.CanPaste(this, ref statusMessage);
        }

        public override bool CanRename(ref string statusMessage)
        {
            return true;
        }

        /// <summary>
        /// The DTM nodes of the project, parents before the devices below them.
        /// </summary>
        private IEnumerable<DtmProxy> AllNodes()
        {
            var stack = new Stack<IProjectNode>(this.Children.Reverse());
            while (stack.Count > 0)
            {
                IProjectNode node = stack.Pop();
                if (node is DtmProxy dtmNode)
                {
                    yield return dtmNode;
                }

                foreach (IProjectNode child in node.Children.Reverse())
                {
                    stack.Push(child);
                }
            }
        }

        private static BinaryFormatter CreateFormatter()
        {
            return new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple };
        }
    }
}
