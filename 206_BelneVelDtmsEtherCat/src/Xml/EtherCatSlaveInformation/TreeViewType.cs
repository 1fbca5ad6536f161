/*
 * Tree node kinds; Unknown is 0, then Slotgroup, Slot and Pdo at 1 to 3.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum TreeViewType
    {
        Unknown,
        Slotgroup,
        Slot,
        Pdo
    }
}
