using TelveVo.Rrs2;

namespace LanviTix.Programming.Online.Connection.VRC
{
    /// <summary>Provides access to the RRS2 facades.</summary>
    /// <remarks>
    /// There mustn't be more than one wrapper for a given host. So Rrs2 provides a factory method
    /// which returns the proper wrapper.
    /// </remarks>
    public interface IRrs2Wrapper
    {
        /// <summary>
        /// Returns the manager for a host, so that at most one wrapper exists per host name as the
        /// remarks require.
        /// </summary>
        IVrcManagerWrapper GetManager( string hostName );
    }
}
