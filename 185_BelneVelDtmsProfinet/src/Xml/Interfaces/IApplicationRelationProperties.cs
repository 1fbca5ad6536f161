/*
 * Declares writable AR properties: data rate, parameter server, state, SupVisTakeover as an
 * Allowed value, and transport protocol.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Ippnio1;
    using BelneVel.Dtms.Profinet.Xml.Ippnio2;

    public interface IApplicationRelationProperties : IXmlWritable
    {
        #region Properties

        DataRate DataRate { get; set; }

        ParameterServer ParameterServer { get; set; }

        DevicePropertyState State { get; set; }

        Allowed SupVisTakeover { get; set; }

        TransportProtocol TransportProtocol { get; set; }

        /// <summary>
        /// This is the only get-only property here, so the startup mode cannot be assigned through
        /// this interface.
        /// </summary>
        StartUpMode StartupMode { get; }
        #endregion
    }
}
