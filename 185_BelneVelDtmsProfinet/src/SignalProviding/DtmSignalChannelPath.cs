using Syritia.Fdt.Container;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    /// <summary>
    /// The channel path of a DTM signal: the system tag of the DTM that holds it, then the signal
    /// (channel) name, so a connection's signal system name is a suffix of it.
    /// </summary>
    internal static class DtmSignalChannelPath
    {
        extension(IDtmSignal signal)
        {
            public string ChannelPath => signal.ParentDtm == null ? signal.Name : signal.ParentDtm.SystemTag + "/" + signal.Name;
        }
    }
}
