using BelneVel.Dtms.Common.Enums;

namespace BelneVel.Dtms.Common.Interfaces.Profinet
{
    /// <summary>
    /// Interface to the native part of the IProfiSafe DTM 
    /// </summary>
    public interface IProfiSafe
    {
        /// <summary>
        /// The container is passed as an untyped object, so nothing is checked at compile time.
        /// </summary>
        uint GetInDataLen(object fdtContainer);
        uint GetOutDataLen(object fdtContainer);
        ProfiSafeMode GetProfiSafeMode(object fdtContainer);
    }
}
