/*
 * Declares the writable root of a parameter set, holding a version element, the controller
 * parameters and an array of application relations.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Profinet.Xml.Ippnio1;

    public interface IIppnioRoot : IXmlWritable
    {
        #region Properties

        IApplicationRelation[] ApplicationRelations { get; set; }

        IIppnioVersion Version { get; set; }

        ControllerParameters ControllerParameters { get; set; }

        #endregion
    }
}
