/*
 * A grouping node that carries only a name and always reports the closed-folder icon. Views
 * recognize it through ICategoryNode and give it CollectButton icons.
 */
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Icons;
using LanviTix.CellDiagram.Interfaces.Nodes;

using Icon = System.Drawing.Icon;

namespace LanviTix.CellDiagram.UI.ViewModel
{
    internal class CategoryNode : NodeBase, ICategoryNode
    {
        public CategoryNode( string name )
        {
            Name = name;
        }

        public override string Name { get; protected set; }

        public override string SvgIconName
        {
            get
            {
                return IconNames.ClosedFolder;
            }
        }
    }
}
