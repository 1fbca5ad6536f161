// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Windows.Media;

namespace TelveVo.Create3D
{
    public partial class ThemeChangedEventArgs : EventArgs
    {
        public ThemeChangedEventArgs(string themeName, SolidColorBrush accentBrush)
        {
        }
    }
}
