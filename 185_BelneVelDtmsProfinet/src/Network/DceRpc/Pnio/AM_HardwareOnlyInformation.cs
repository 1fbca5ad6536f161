namespace BelneVel.Dtms.Profinet.Network.DceRpc.Pnio
{
    /// <summary>1 block with AM_Hardware_Information</summary>
    public class AM_HardwareOnlyInformation
    {
        /// <summary>
        /// 1 block with AM_Hardware_Information
        /// </summary>
        /// <param name="streamInfo">1 AM_Hardware_Information block information</param>
        internal AM_HardwareOnlyInformation(byte[] streamInfo)
        {
        }
    }
}
