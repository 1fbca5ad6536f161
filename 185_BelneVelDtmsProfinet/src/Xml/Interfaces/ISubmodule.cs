/*
 * Declares a writable submodule entry keyed by a uint submodule id and a ushort subslot number,
 * carrying its properties and element descriptions.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Ippnio1;

    public interface ISubmodule : IXmlWritable
    {
        #region Properties

        SubmoduleElementDescription[] ElementDescriptions { get; set; }

        SubmoduleProperties Properties { get; set; }

        uint SubmoduleId { get; set; }

        ushort SubslotNumber { get; set; }

        #endregion
    }
}
