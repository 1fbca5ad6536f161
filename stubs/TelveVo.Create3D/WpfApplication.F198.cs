// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows;

namespace TelveVo.Create3D
{
    public static partial class WpfApplication
    {
        /// <summary>The host's WPF application.</summary>
        public static Application MainApplication => Application.Current;
    }
}
