using System;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// Base class for IO Channel DTMs.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class IoChannelBase : ChannelBase, IIoChannelBase, IIoChannel
    {
        /// <summary>
        /// Gets a value indicating whether the IO Channel is safe.
        /// </summary>
        public abstract bool IsSafe { get; }

        #region FDT

        /// <summary>
        /// IO Channels do not support a specific information.
        /// </summary>
        public sealed override ChannelInformation Information { get { return null; } }

        #endregion
    }
}
