/*
 * Declares an internal factory that creates an ISubmodule from an IDtm, a Module and one of its
 * SubModule entries from the FDT parameter schema types.
 */
namespace BelneVel.Dtms.Profinet.Xml.Interfaces
{
    using Jigfdt.Fdt100;
    using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

    internal interface ISubmoduleFactory
    {
        ISubmodule CreateSubmodule(IDtm dtm,
                                            Module module,
                                            SubModule submodule);
    }
}
