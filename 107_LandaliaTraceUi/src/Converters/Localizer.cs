using Landalia.Trace.Ui.Properties;

namespace Landalia.Trace.Ui.Converters
{
    /// <summary>
    /// Looks up the text of a resource key; a name that is no resource key (e.g. an axis name) is shown as it is.
    /// </summary>
    public static class Localizer
    {
        public static string Localize(string key)
        {
            return string.IsNullOrEmpty(key) ? key : Resources.ResourceManager.GetString(key, Resources.Culture) ?? key;
        }
    }
}
