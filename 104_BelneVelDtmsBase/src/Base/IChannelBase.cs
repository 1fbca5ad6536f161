/*
 * Base channel contract joining the FDT channel, DTM ownership and IDisposable; Initialize
 * supplies the owning DTM, id and display name.
 */
using System;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Base.Base
{
    public interface IChannelBase : IFdtChannel, IOwnedByDtm, IDisposable
    {
        string Id { get; }

        ChannelInformation Information { get; }

        bool Visible { get; }

        void Initialize(IDtmBase owner, string id, string displayName);
    }
}
