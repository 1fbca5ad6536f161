/*
 * Read-only view of ushort location levels that declares eleven properties, Level1 to Level11.
 * Their order in the source does not follow the numbers.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public interface IAmLocationTwelveLevel
    {
        ushort Level1 { get; }
        ushort Level10 { get; }
        ushort Level11 { get; }
        ushort Level2 { get; }
        ushort Level3 { get; }
        ushort Level4 { get; }
        ushort Level5 { get; }
        ushort Level6 { get; }
        ushort Level7 { get; }
        ushort Level8 { get; }
        ushort Level9 { get; }
    }
}
