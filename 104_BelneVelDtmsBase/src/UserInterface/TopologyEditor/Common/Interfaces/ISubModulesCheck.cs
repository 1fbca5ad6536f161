/*
 * Contract that both validators use to get a device's submodules, grouped by slot number in a
 * dictionary.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    public interface ISubModulesCheck
    {
        IDictionary<ushort, IEnumerable<SubModule>> GetDtmSubmodulesBySlotNumberForCheck();
    }
}
