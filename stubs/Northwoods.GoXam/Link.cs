// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>A diagram part shown for a link data item, drawn along its route.</summary>
    public class Link : Part
    {
        public Route Route { get; } = new Route();

        public Node FromNode { get; set; }

        public Node ToNode { get; set; }

        public System.Windows.FrameworkElement FromPort { get; set; }

        public System.Windows.FrameworkElement ToPort { get; set; }

        /// <summary>The port id at the link's start: the one set, else the start port element's.</summary>
        public string FromPortId { get { return this.fromPortId ?? Node.GetPortId(this.FromPort); } set { this.fromPortId = value; } }

        public string ToPortId { get { return this.toPortId ?? Node.GetPortId(this.ToPort); } set { this.toPortId = value; } }

        private string fromPortId;

        private string toPortId;
    }
}
