/*
 * Contract feeding the parameter editor: the parameter categories a GSDML submodule defines, and a
 * jagged array of values for a DTM submodule, given its GSDML submodule and those categories.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.UserInterface.ModuleEditor;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces
{
    public interface IParametersProvider
    {
        List<ParameterCategory> GetSubmoduleParameterCategories(IAnySubmoduleItemBase anySubmoduleItem);

        object[][] GetSubmoduleParameterValues(SubModule dtmSubmodule, IAnySubmoduleItemBase gsdmlSubmodule,
            ICollection<ParameterCategory> parameterCategories);
    }
}
