namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>
    /// The MulticastCRMismatch may be detected by the IO Supervisor by means of
    /// a special readImplicit request. This request addresses the following diagnosis record: 
    /// Api-ID: 0x0000, Slot: 0x0000
    /// Subslot: 0x0000, Index: 0x8062, Length: 62,
    /// Data: Block Type=8112 20 
    /// Diagnosis Data Block 
    /// Slot Number 0 
    /// Subslot Number 0
    /// Add Data 0x00000000 
    /// Diagnosis Channel[0] 
    /// Channel Number 0x0000 
    /// Channel Properties [1] 
    /// Channel Type 0x08 
    /// Channel Accumulative  (x00) single 
    /// Channel Direction (x11) i/o 
    /// Specifier (x00) all sub 
    /// Error Type Standard 0x8000
    /// MulticastCRMismatchdiagnosis The records specified in wird triggered when this MulticastCRMismatch error occurs
    /// </summary>
    public enum MulticastCRMismatchErrorType : ushort
    {
        /// <summary>
        /// Codes reported under ChannelErrorType.MulticastCrMismatch.
        /// </summary>
        MulticastCrConsumerTimeout = 32768,

        AddressResolutionFailed = 32769
    }
}
