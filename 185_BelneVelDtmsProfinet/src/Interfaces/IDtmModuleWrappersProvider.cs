/*
 * Contract for building DtmModuleWrapper and DtmSubmoduleWrapper objects: the device's default
 * module wrappers, wrappers for a given set of DTM modules, and single wrappers created from GSDML
 * items at a given slot or subslot number.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces;

public interface IDtmModuleWrappersProvider
{
    IEnumerable<DtmModuleWrapper> GetDefaultDeviceModuleWrappers();

    IEnumerable<DtmModuleWrapper> GetDeviceModuleWrappers(IEnumerable<Module> availableDtmModules);

    DtmSubmoduleWrapper CreateSubModuleWrapper(ushort subslotNumber, IAnySubmoduleItemBase submoduleItem,
        bool fullAccess, string name = null);

    DtmModuleWrapper CreateModuleWrapper(ushort slotNumber, string moduleId, IModuleItem gsdmlModuleItem);
}
