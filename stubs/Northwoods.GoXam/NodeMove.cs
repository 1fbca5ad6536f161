// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam
{
    public partial class Node
    {
        /// <summary>Moves the node to the position (animation is not drawn here).</summary>
        public void Move(Point newPosition, bool animated)
        {
            this.Position = newPosition;
        }
    }
}
