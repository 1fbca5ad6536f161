/*
 * Application relation settings: timing properties, plus the startup modes held as a TokenList1 of
 * StartupMode.
 */
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IApplicationRelations : IXmlReadable
    {
        ITimingProperties TimingProperties { get; }

        TokenList1<StartupMode> StartupMode { get; set; }
    }
}
