// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows.Media;

namespace TelveVo.Create3D
{
    public partial class ThemeChangedEventArgs
    {
        public ThemeChangedEventArgs()
        {
        }

        // Kept as object: a field of a WPF type would stop Mono from loading the class.
        private readonly object accentBrush;

        public ThemeChangedEventArgs(string themeName, SolidColorBrush accentBrush)
        {
            this.ThemeName = themeName;
            this.accentBrush = accentBrush;
        }

        /// <summary>The name of the theme now in use.</summary>
        public string ThemeName { get; }

        /// <summary>The accent colour of the theme; null for the default.</summary>
        public SolidColorBrush AccentBrush => (SolidColorBrush)this.accentBrush;
    }
}
