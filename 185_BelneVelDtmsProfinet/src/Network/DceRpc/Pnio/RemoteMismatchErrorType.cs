/*
 * Ushort sub-codes: zero is Unspecified, then 32768 (0x8000) to 32778 (0x800A) name peer
 * mismatches. 32774 (0x8006) is skipped and has no name.
 */
namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    public enum RemoteMismatchErrorType : ushort
    {
        Unspecified = 0,
        PeerChassIdMismatch = 32768,
        PeerPortIdMismatch = 32769,
        PeerRtClass3Mismatch = 32770,
        PeerMautypeMismatch = 32771,
        PeerMrpDomainMismatch = 32772,
        PeerNotDetected = 32773,
        PeerLineDelayMismatch = 32775,
        PeerPtcpMismatch = 32776,
        PeerPreambleLengthMismatch = 32777,
        PeerFragmentationMismatch = 32778
    }
}
