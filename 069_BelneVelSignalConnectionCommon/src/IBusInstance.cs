/*
 * Ties a bus instance to its owning bus type, its communication DTM and its process image type.
 */
using System;

using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.Common
{
    [CLSCompliant(false)]
    public interface IBusInstance
    {
        string Name { get; }
        IBusType Owner { get; }
        IDtmProxy CommunicationDtm { get; }
        ProcessImageType ProcessImageType { get; }
    }
}
