// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections;

namespace Northwoods.GoXam.Model
{
    /// <summary>A model of node data only; nodes are grouped by key, without link data.</summary>
    public class GraphModel<NodeType, NodeKey> : IDiagramModel
    {
        public string Name { get; set; }

        public bool Modifiable { get; set; }

        public event System.EventHandler<ModelChangedEventArgs> Changed;

        /// <summary>Tells the Changed handlers about a change of the model.</summary>
        protected virtual void RaiseChanged(ModelChangedEventArgs e)
        {
            this.Changed?.Invoke(this, e);
        }

        public IEnumerable NodesSource { get; set; }

        /// <summary>Removes a node's data from the nodes source.</summary>
        public void RemoveNode(NodeType nodedata)
        {
            (this.NodesSource as IList)?.Remove(nodedata);
        }
    }
}
