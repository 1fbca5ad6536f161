namespace BelneVel.CoreUtil.FileComparing
{
    using System.Xml.Linq;

    /// <summary>
    /// One difference between two XML nodes; a side that has no such node is null.
    /// </summary>
    public class Difference
    {
        public Difference(XObject left, XObject right)
        {
            this.Left = left;
            this.Right = right;
        }

        public XObject Left { get; private set; }

        public XObject Right { get; private set; }
    }
}
