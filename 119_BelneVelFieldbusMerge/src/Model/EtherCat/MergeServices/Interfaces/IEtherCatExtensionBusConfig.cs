/*
 * Exposes the EtherCAT stack options read from a DTM node.
 */
using BelneVel.Dtms.Common.Interfaces.EtherCat;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces
{
    internal interface IEtherCatExtensionBusConfig
    {
        IEtherCatStackOptions StackOptions { get; }
    }
}
