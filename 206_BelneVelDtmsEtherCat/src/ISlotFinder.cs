/*
 * Try-style lookup of a slot index for an EcPdo; index counts only when the method returns true.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.EtherCat.Configuration;
using BelneVel.Dtms.EtherCat.Ctk;

namespace BelneVel.Dtms.EtherCat
{
    internal interface ISlotFinder
    {
        bool TryGetSlotIndex(EcPdo pdo, out uint index);
    }
}
