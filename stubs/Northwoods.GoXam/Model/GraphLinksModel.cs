// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections;

namespace Northwoods.GoXam.Model
{
    /// <summary>A model of node data and link data, the links naming their ends by node key and port.</summary>
    public class GraphLinksModel<NodeType, NodeKey, PortKey, LinkType> : IDiagramModel
    {
        public string Name { get; set; }

        public bool Modifiable { get; set; }

        /// <summary>Starts a named group of changes; changes are applied at once here.</summary>
        public void StartTransaction(string tname)
        {
        }

        public void CommitTransaction(string tname)
        {
        }

        /// <summary>The property path of a node data's key.</summary>
        public string NodeKeyPath { get; set; }

        public IEnumerable NodesSource { get; set; }

        public IEnumerable LinksSource { get; set; }

        /// <summary>Copies one node data; the node itself when no copy is made.</summary>
        protected virtual NodeType CopyNode1(NodeType nodedata, CopyDictionary env)
        {
            return nodedata;
        }

        public void AddNode(NodeType nodedata)
        {
            (NodesSource as IList)?.Add(nodedata);
        }

        protected virtual void DeleteNode(NodeType nodedata)
        {
            (NodesSource as IList)?.Remove(nodedata);
        }

        protected virtual void DeleteLink(LinkType linkdata)
        {
            (LinksSource as IList)?.Remove(linkdata);
        }

        protected virtual void InsertLink(LinkType linkdata)
        {
            (LinksSource as IList)?.Add(linkdata);
        }

        protected virtual void ModifyLinkFromPort(LinkType linkdata, NodeKey nodekey, PortKey portparam)
        {
        }

        protected virtual void ModifyLinkToPort(LinkType linkdata, NodeKey nodekey, PortKey portparam)
        {
        }

        protected virtual void OnChanged(ModelChangedEventArgs e)
        {
        }

        /// <summary>Makes the link data for a new link; none by default.</summary>
        protected virtual LinkType InsertLink(NodeType fromdata, PortKey fromparam, NodeType todata, PortKey toparam)
        {
            return default(LinkType);
        }
    }
}
