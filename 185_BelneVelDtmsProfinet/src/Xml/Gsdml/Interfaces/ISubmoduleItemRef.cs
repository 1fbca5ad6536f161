/*
 * Declares a reference to a submodule item by target string, with ushort ranges of the subslots in
 * which it is allowed, used or fixed.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;

    public interface ISubmoduleItemRef
    {
        Range<ushort> AllowedInSubslots { get; set; }

        Range<ushort> UsedInSubslots { get; set; }

        Range<ushort> FixedInSubslots { get; set; }

        string SubmoduleItemTarget { get; set; }
    }
}
