/*
 * Common base for the safety tree nodes. It holds a list of child safety nodes and reports a
 * shared category, the safety and controller tags, and the SafetyNodeOrder default order. When the
 * node is disposed, its children are disposed with it.
 */
using System.Collections.Generic;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.SafetyConfiguration.Properties;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.CellDiagramIntegration
{
    public partial class SafetyNodeBase : NodeBase
    {
        protected readonly IList<SafetyNodeBase> ChildNodes = new List<SafetyNodeBase>();

        protected SafetyNodeBase()
        {
        }

        public override string Category => Resources.HardwareTreeFilterCategory;

        public override uint Order => SafetyNodeOrder.Default.Value;

        /// <summary>
        /// A new list is built on each read, so changing the returned list does not change the
        /// node's tags.
        /// </summary>
        public override IList<ITag> Tags => new List<ITag> { Tag.PredefinedSafetyTag, Tag.PredefinedControllerTag };

        public virtual IEnumerable<SafetyNodeBase> GetChildNodes()
        {
            return ChildNodes;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // When disposing is true, each child is disposed first, which recurses through the
            // whole subtree. In both cases the list is cleared and VisualObject is dropped after
            // the base disposal.
            LockCondition?.Dispose();

            if (disposing)
            {
                foreach (SafetyNodeBase childNode in ChildNodes)
                {
                    childNode.Dispose();
                }
            }

            base.Dispose(disposing);

            ChildNodes.Clear();
            VisualObject = null;
        }
    }
}
