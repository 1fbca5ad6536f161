/*
 * XML-mapped description of a topology diagram: nodes with position, size, title, image and module
 * path, and connections that name their endpoints by node title and may list bend points.
 * CreateNodes builds the node objects, and that list is then passed to CreateConnections, which
 * resolves From and To by matching titles. Validate requires at least one node and at least one
 * connection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.Diagnostics.Configuration
{
    /// <summary>
    /// CreateNodes passes each attribute unchanged to the TopologyNode constructor, and Title is
    /// also the key that connections match against.
    /// </summary>
    public class TopologyNodeConfiguration
    {
        [XmlAttribute]
        public string Title { get; set; }

        [XmlAttribute]
        public string Image { get; set; }

        [XmlAttribute]
        public int X { get; set; }

        [XmlAttribute]
        public int Y { get; set; }

        [XmlAttribute]
        public int Width { get; set; }

        [XmlAttribute]
        public int Height { get; set; }

        [XmlAttribute("Module")]
        public string ModulePath { get; set; }
    }

    public class TopologyConnectionConfiguration
    {
        [XmlAttribute]
        public string From { get; set; }

        [XmlAttribute]
        public string To { get; set; }

        /// <summary>
        /// Left null when the XML has no Through elements, which CreateConnections checks before
        /// reading it.
        /// </summary>
        [XmlElement]
        public Collection<Through> Through { get; set; }
    }

    public class Through
    {
        [XmlAttribute]
        public int X { get; set; }

        [XmlAttribute]
        public int Y { get; set; }
    }

    public class TopologyViewConfiguration
    {
        [XmlArray]
        [XmlArrayItem("Node")]
        public Collection<TopologyNodeConfiguration> Nodes;

        [XmlArray]
        [XmlArrayItem("Connection")]
        public Collection<TopologyConnectionConfiguration> Connections;


        /// <summary>
        /// Yields one TopologyNode per configured node, in configuration order, all sharing the
        /// given owner.
        /// </summary>
        public IList<TopologyNode> CreateNodes(ControllerDiagnosticsViewModel owner)
        {
            IList<TopologyNode> nodes = new List<TopologyNode>();
            foreach (TopologyNodeConfiguration nodeConfig in Nodes)
            {
                nodes.Add(new TopologyNode(
                    owner,
                    nodeConfig.X,
                    nodeConfig.Y,
                    nodeConfig.Width,
                    nodeConfig.Height,
                    nodeConfig.Title,
                    nodeConfig.Image,
                    nodeConfig.ModulePath));
            }

            return nodes;
        }

        public IList<TopologyConnection> CreateConnections(
            ControllerDiagnosticsViewModel owner,
            IEnumerable<TopologyNode> nodes)
        {
            IList<TopologyConnection> connections = new List<TopologyConnection>();
            foreach (TopologyConnectionConfiguration connectionConfig in Connections)
            {
                TopologyNode first = null;
                TopologyNode second = null;
                // If several nodes share a title, the last match wins; if none matches, the
                // endpoint stays null and is passed to TopologyConnection as null.
                foreach (TopologyNode node in nodes)
                {
                    if (node.Title == connectionConfig.From) first = node;
                    if (node.Title == connectionConfig.To) second = node;
                }

                // Bend points keep their XML order; a connection without Through gets an empty
                // list.
                IList<PointViewModel> throughPoints = new List<PointViewModel>();
                if (connectionConfig.Through != null)
                {
                    foreach (Through through in connectionConfig.Through)
                    {
                        throughPoints.Add(new PointViewModel(through.X, through.Y));
                    }
                }

                connections.Add(new TopologyConnection(owner, first, second, throughPoints));
            }

            return connections;
        }

        internal void Validate()
        {
            // An empty node or connection list rejects the whole configuration.
            if (Nodes.Count == 0) throw new InvalidConfigFileException();
            if (Connections.Count == 0) throw new InvalidConfigFileException();
        }
    }
}
