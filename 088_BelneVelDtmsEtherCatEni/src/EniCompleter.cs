using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.Eni;

namespace BelneVel.Dtms.EtherCatEni
{
    /// <summary>
    /// Extension hook that runs on every loaded network profile before channels are made.
    /// </summary>
    internal static class EniCompleter
    {
        /// <summary>
        /// Currently changes nothing; both load paths still call it before using the profile.
        /// </summary>
        internal static void CreateImplicitData(this EniProfile eni)
        {
        }
    }
}
