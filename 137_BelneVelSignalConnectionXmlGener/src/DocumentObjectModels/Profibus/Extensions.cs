using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profibus
{
    /// <summary>
    /// Extension tools
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Returns a value for ActivateAds (Activates ADS server on Profibus CP communication card)
        /// </summary>
        internal static bool GetActivateAds(this IDtmProxy proxy)
        {
            var value = proxy.GetValue("ActivateAds");

            // Only the exact text "True" enables ADS. A missing value gives false.
            return value == bool.TrueString;
        }
    }
}
