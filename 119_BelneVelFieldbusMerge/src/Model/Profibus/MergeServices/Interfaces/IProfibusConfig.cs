/*
 * Profibus configuration view exposing DTM variables, internal topology and the master-slave bus
 * list. Save takes another configuration of the same shape as its argument.
 */
namespace BelneVel.FieldbusMerge.Model.Profibus.MergeServices.Interfaces
{
    using System.Collections.Generic;

    using Dtms.Common.Helpers;
    using Dtms.Common.Xml.DTMParameterSchema;
    using Dtms.Common.Xml.FDTDataTypesSchema;

    internal interface IProfibusConfig
    {
        DtmVariables DtmVariables { get; }

        InternalTopology InternalTopology { get; }

        IList<MasterSlaveBus> MasterSlaveBus { get; }

        bool Save(IProfibusConfig profibusConfig);
    }
}
