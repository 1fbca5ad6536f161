using System.Collections.ObjectModel;

namespace BelneVel.Dtms.Base.Base
{
    public interface ICommunicationDtmBase
    {
        ReadOnlyCollection<ICommunicationChannelBase> CommunicationChannels { get; }
    }
}
