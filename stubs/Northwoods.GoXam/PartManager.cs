// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Linq;
using System.Windows;
using Northwoods.GoXam.Model;

namespace Northwoods.GoXam
{
    /// <summary>Makes the parts of a diagram from the model data.</summary>
    public class PartManager
    {
        /// <summary>The data context of a part's template: the part and the data it shows.</summary>
        public class PartBinding
        {
            public PartBinding(Part part, object data)
            {
                this.Part = part;
                this.Data = data;
            }

            public Part Part { get; }

            public object Data { get; }
        }

        /// <summary>The diagram whose parts this manager makes.</summary>
        public Diagram Diagram { get; internal set; }

        /// <summary>The node of the diagram that shows the given data, or null.</summary>
        public Node FindNodeForData(object nodedata, IDiagramModel model)
        {
            return this.Diagram?.Nodes.FirstOrDefault(n => Equals(n.Data, nodedata));
        }

        /// <summary>Makes the link elements again after nodes moved; links are drawn from their nodes' bounds here, so nothing is kept to rebuild.</summary>
        public void RebuildLinkElements()
        {
        }

        /// <summary>Chooses the template a node is shown with; none by default.</summary>
        protected virtual DataTemplate FindTemplateForNode(object nodeData, IDiagramModel model, bool isGroup, bool isLinkLabel, string category)
        {
            return null;
        }

        /// <summary>Chooses the template a link is shown with; none by default.</summary>
        protected virtual DataTemplate FindTemplateForLink(object linkdata, IDiagramModel model, string category)
        {
            return null;
        }
    }
}
