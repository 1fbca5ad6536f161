// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
namespace TelveVo.UX.Viewport
{
    /// <summary>Asks the viewport to show (or hide) a tool tip at a point of the view.</summary>
    public class ToolTipDisplayMessage
    {
        public bool Show { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
