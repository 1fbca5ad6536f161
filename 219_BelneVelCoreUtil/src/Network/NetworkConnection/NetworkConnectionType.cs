using System;
using JetBrains.Annotations;

namespace BelneVel.CoreUtil.Network.NetworkConnection
{
    /// <summary>
    /// Flags, so values combine with bitwise OR; None (0) requests no options.
    /// </summary>
    [Flags]
    public enum NetworkConnectionType
    {
        None = 0,

        /// <summary>
        /// Marked as used implicitly so analyzers do not report it as unused.
        /// </summary>
        [UsedImplicitly]
        ConnectUpdateProfile = 0x00000001,

        [UsedImplicitly]
        ConnectUpdateRecent = 0x00000002,

        /// <summary>
        /// Values skip bits such as 0x20 and 0x40, so keep each member on its own single bit.
        /// </summary>
        ConnectTemporary = 0x00000004,

        ConnectInteractive = 0x00000008,

        ConnectPrompt = 0x00000010,

        ConnectRedirect = 0x00000080,

        ConnectCurrentMedia = 0x00000200,

        ConnectCommandLIne = 0x00000800,

        ConnectCmdSaveCred = 0x00001000,

        ConnectCredReset = 0x00002000,

        /// <summary>
        /// A connection only for the time of one check; the same as <see cref="ConnectTemporary"/>.
        /// </summary>
        Temporary = ConnectTemporary,

        /// <summary>
        /// The share is reached by its UNC path under the given credentials, without mapping a drive.
        /// </summary>
        UncImpersonation = 0x00010000
    }
}
