/*
 * Interface submodule: adds application relations, real-time class data, an optional subslot
 * number, media redundancy and a parameterization flag to the base submodule members.
 */
using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IInterfaceSubmoduleItem : IAnySubmoduleItemBase
    {
        IApplicationRelations                   ApplicationRelations   { get; }
        bool                                    SupportedRealtimeClassSpecified { get; }
        SupportedRealtimeClass                  SupportedRealtimeClass          { get; }
        /// <summary>
        /// One SupportedRealtimeClass value comes with a Specified flag, while SupportedRT_Classes
        /// holds a token list of classes.
        /// </summary>
        TokenList1<SupportedRealtimeClasses>    SupportedRT_Classes             { get; }

        bool SubslotNumberSpecified { get; }

        ushort SubslotNumber { get; set; }

        IMediaRedundancy       MediaRedundancy {get;set;}
        bool ParameterizationDisallowed { get; }
    }
}
