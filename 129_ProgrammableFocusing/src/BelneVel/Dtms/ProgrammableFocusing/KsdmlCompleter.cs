/*
 * Adds a CreateImplicitData extension to KdmlProfile that leaves the profile unchanged.
 */
using BelneVel.Dtms.Common.Xml.Kdml;

namespace BelneVel.Dtms.ProgrammableFocusing
{
    internal static class KsdmlCompleter
    {
        internal static void CreateImplicitData(this KdmlProfile kdml)
        {
        }
    }
}
