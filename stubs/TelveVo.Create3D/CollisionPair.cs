// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Two colliding nodes.</summary>
    public class CollisionPair
    {
        public CollisionPair(ISimNode nodeA, ISimNode nodeB)
        {
            this.NodeA = nodeA;
            this.NodeB = nodeB;
        }

        public ISimNode NodeA { get; }

        public ISimNode NodeB { get; }
    }
}
