using System;
using System.ComponentModel.Composition;
using TelveVo.Rrs2;

namespace LanviTix.Programming.Online.Connection.VRC
{
    /// <summary>
    /// Encapsulates the methods of <see cref="Rrs2Wrapper"/> so that it easier can be mocked in tests
    /// </summary>
    [Export(typeof(IRrs2Wrapper))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class Rrs2 : IRrs2Wrapper
    {
        /// <summary>
        /// Returns a new manager wrapper that the caller owns and must dispose. The local machine
        /// name identifies the client, and hostName is passed as the target.
        /// </summary>
        public IVrcManagerWrapper GetManager(string hostName)
        {
            using (var rrs2 = new Rrs2Wrapper())
            {
                var manager = rrs2.CreateManager(Environment.MachineName, hostName, ProgramID.LanviTix, 2, hostName);
                return new LandaliaVrcManagerWrapper(manager);
            }
        }
    }
}
