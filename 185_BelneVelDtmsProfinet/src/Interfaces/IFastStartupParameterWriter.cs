/*
 * Contract for writing fast-startup values into an interface submodule of an application relation.
 */
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Profinet.Interfaces
{
    internal interface IFastStartupParameterWriter
    {
        void WriteInterfaceSubmoduleParameters(AR applicationRelation, SubModule dtmSubModule,
            IFastStartupParameters fsuParameters);
    }
}
