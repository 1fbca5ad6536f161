// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Northwoods.GoXam.Model
{
    /// <summary>A model of node data and link data, the links naming their ends by node key and port.</summary>
    public class GraphLinksModel<NodeType, NodeKey, PortKey, LinkType> : IDiagramModel
    {
        public string Name { get; set; }

        public bool Modifiable { get; set; }

        public event System.EventHandler<ModelChangedEventArgs> Changed;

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

        /// <summary>The node data whose key (read along NodeKeyPath, else Key) equals the key; null when none.</summary>
        public NodeType FindNodeByKey(NodeKey key)
        {
            return (this.NodesSource ?? new NodeType[0]).OfType<NodeType>().FirstOrDefault(n => Equals(this.FindKeyForNode(n), key));
        }

        /// <summary>The key of a node data.</summary>
        private NodeKey FindKeyForNode(NodeType nodedata)
        {
            object value = nodedata;
            foreach (var name in (string.IsNullOrEmpty(this.NodeKeyPath) ? "Key" : this.NodeKeyPath).Split('.'))
                value = value?.GetType().GetProperty(name)?.GetValue(value, null);
            return value is NodeKey ? (NodeKey)value : default(NodeKey);
        }

        /// <summary>The link data that start or end at the node (by the links' From and To keys).</summary>
        public IEnumerable<LinkType> GetLinksForNode(NodeType nodedata)
        {
            var key = this.FindKeyForNode(nodedata);
            return (this.LinksSource ?? new LinkType[0]).OfType<LinkType>()
                .Where(l => Equals(ReadKey(l, "From"), key) || Equals(ReadKey(l, "To"), key)).ToList();
        }

        private static object ReadKey(LinkType linkdata, string name)
        {
            return linkdata?.GetType().GetProperty(name)?.GetValue(linkdata, null);
        }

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
            this.Changed?.Invoke(this, e);
        }

        /// <summary>Makes the link data for a new link; none by default.</summary>
        protected virtual LinkType InsertLink(NodeType fromdata, PortKey fromparam, NodeType todata, PortKey toparam)
        {
            return default(LinkType);
        }
    }
}
