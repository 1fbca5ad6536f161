using System.Collections.Generic;
using System.Windows;
using BelneVel.Atoms;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    /// <summary>
    /// Places each node at the X/Y stored in its domain object's metadata, and cascades nodes
    /// without a stored position from (10,10).
    /// </summary>
    public class UserLayout : DisposableDiagramLayout
    {
        public override void DoLayoutOverride(IList<Northwoods.GoXam.Node> nodes, IList<Northwoods.GoXam.Link> links)
        {
            var x = 10.0;
            var y = 10.0;

            foreach (var node in nodes)
            {
                var position = GetNodePosition(node.Data as NodeViewModel);
                // (0,0) means "no stored position", so a node deliberately saved at the origin is
                // also cascaded.
                if (position == new Point(0, 0))
                {
                    DefaultMove(node, ref x, ref y);
                }
                else
                {
                    // ReSharper disable once RedundantCast
                    node.Move(position, (bool) true);
                }
            }

            // Since the XY coordinates do not change for the elements because they are no overlaps we have to call the following 
            // method. In this case the ports does not changed because the visualization is only stored on treeNodes and the order 
            // are only stored in ports. To recreate the links with the stored positions of the ports a call of 
            // RebuildLinkElements is needed.
            Diagram.PartManager.RebuildLinkElements();
        }

        /// <summary>
        /// Clears the moved-node record at the start of every layout run, so only moves from this
        /// run are tracked.
        /// </summary>
        protected override void InitializeLayoutRun(List<Northwoods.GoXam.Node> nodes, List<Northwoods.GoXam.Link> links)
        {
            Device.MovedNodes.Clear();
        }
        private static Point GetNodePosition(NodeViewModel nodeViewModel)
        {
            var position = new Point(0, 0);

            if (nodeViewModel == null)
            {
                return position;
            }

            // Both coordinates must be present; if only one is stored, the node counts as
            // unpositioned.
            if (nodeViewModel.DomainObject.PropertiesRoot.ContainsMetaData("X")
                && nodeViewModel.DomainObject.PropertiesRoot.ContainsMetaData("Y"))
            {
                var x = nodeViewModel.DomainObject.PropertiesRoot.GetMetaDataValue<double>("X");
                var y = nodeViewModel.DomainObject.PropertiesRoot.GetMetaDataValue<double>("Y");
                position = new Point(x, y);
            }

            return position;
        }

        /// <summary>
        /// Each unpositioned node is shifted 20 right and 20 down from the previous one: (10,10),
        /// (30,30), (50,50).
        /// </summary>
        private static void DefaultMove(Northwoods.GoXam.Node node, ref double x, ref double y)
        {
            // ReSharper disable RedundantCast
            node.Move(new Point(x, y), (bool)true);
            x = x + 20;
            y = y + 20;
            // ReSharper restore RedundantCast
        }
    }
}
