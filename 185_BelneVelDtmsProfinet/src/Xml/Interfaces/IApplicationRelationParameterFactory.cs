/*
 * Declares an internal factory that builds the array of application relation parameters from a
 * sequence of modules and the given ushort fsuTimeout.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using System.Collections.Generic;
    using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
    using BelneVel.Dtms.Profinet.Xml.Ippnio1;

    internal interface IApplicationRelationParameterFactory
    {
        ApplicationRelationParameter[] CreateApplicationRelationParameters(IEnumerable<Module> modules, ushort fsuTimeout);
    }
}
