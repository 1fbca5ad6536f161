// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager
{
    public partial class ContentPane
    {
        /// <summary>Whether the user may dock the pane elsewhere.</summary>
        public bool AllowDocking { get; set; } = true;
    }
}
