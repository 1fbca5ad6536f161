/*
 * Builds icon resource paths by prefixing each icon name with the folder name "WelcomeWindow".
 */
namespace LanviTix.WelcomeWindow.Icons
{
    public static class IconNames
    {
        private static readonly string _dir = $"{nameof(WelcomeWindow)}";
        public static readonly string OpenWelcomeWindowCommandIcon = _dir + "/landalia";
    }
}
