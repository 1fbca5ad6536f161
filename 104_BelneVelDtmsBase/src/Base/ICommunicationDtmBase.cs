/*
 * Declares a named device DTM that also offers its communication channels as a read-only
 * collection.
 */
using System.Collections.ObjectModel;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.Base
{
    public interface ICommunicationDtmBase : INamedDeviceDtm
    {
        ReadOnlyCollection<ICommunicationChannelBase> CommunicationChannels { get; }
    }
}
