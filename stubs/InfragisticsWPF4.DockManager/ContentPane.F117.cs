// Stand-in for the commercial docking library (not served here): only the members this code calls.
namespace Infragistics.Windows.DockManager
{
    public partial class ContentPane
    {
        /// <summary>Where the pane is: docked, in the document area, floating ...</summary>
        public PaneLocation PaneLocation { get; set; }
    }
}
