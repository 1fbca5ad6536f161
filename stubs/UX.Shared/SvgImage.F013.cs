// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class SvgImage
    {
        /// <summary>The path of the SVG file shown (another name of <see cref="Source"/>).</summary>
        public string SvgSource
        {
            get => this.Source;
            set => this.Source = value;
        }
    }
}
