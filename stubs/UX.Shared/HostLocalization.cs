// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Globalization;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's text tables; without the host's tables a text is its key.</summary>
    public partial class HostLocalization
    {
        public string GetText(string key) => key;

        /// <summary>The culture the host's texts are shown in.</summary>
        public CultureInfo CurrentCultureInfo => CultureInfo.CurrentUICulture;

        /// <summary>The culture of the operating system.</summary>
        public CultureInfo SystemCulture => CultureInfo.InstalledUICulture;
    }
}
