/*
 * Tree node with a type, image, name, visibility flag and child nodes, identified for selection.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace LanviTix.FieldBus.Interfaces
{
    public interface INode : IIdentification
    {
        NodeType BusNodeType { get; }

        IList<INode> Children { get; }

        BitmapImage Image { get; }

        bool IsVisible { get; set; }

        string Name { get; }
    }
}
