// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Globalization;

namespace TelveVo.UX.Shared
{
    public partial class HostLocalization
    {
        /// <summary>The culture the host's texts are shown in.</summary>
        public CultureInfo CurrentCultureInfo => CultureInfo.CurrentUICulture;

        /// <summary>The culture of the operating system.</summary>
        public CultureInfo SystemCulture => CultureInfo.InstalledUICulture;
    }
}
