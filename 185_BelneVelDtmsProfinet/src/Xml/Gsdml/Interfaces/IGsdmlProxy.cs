/*
 * Query layer over a parsed description: it exposes the application process and a single access
 * point, lists the device modules and submodules, and offers lookups by module id, subslot number
 * and value target, plus text translation.
 */
using BelneVel.Dtms.Common;
using System.Collections.Generic;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces
{
    public interface IGsdmlProxy
    {
        IApplicationProcess ApplicationProcess { get; }

        IDeviceAccessPointItem DeviceAccessPointItem      { get; }
        bool DeviceHasFixedNumberOfPorts { get; }
        bool DeviceHasPortsOnlyInDap { get; }

        IEnumerable<IModuleItem>        DeviceModules     { get; }
        IEnumerable<IAnySubmoduleItemBase> DeviceSubmodules { get; }

        IPortSubmoduleItemBase CheckAndGetGsdmlPortSubmodule(string moduleId, ushort subslotNumber, string subModuleId);

        IEnumerable<IAnySubmoduleItemBase> GetAllAvailableSubmodules(IModuleItem gsdmlModuleItem);

        /// <summary>
        /// Generic over the submodule kind, so IInterfaceSubmoduleItem or IPortSubmoduleItemBase
        /// both satisfy the constraint and can be requested by type.
        /// </summary>
        IEnumerable<T> GetAvailableSubmodules<T>(string moduleId) where T : IAnySubmoduleItemBase;

        Dictionary<ushort, IAnySubmoduleItemBase> GetDefaultSubmoduleItems(IModuleItem gsdmlModuleItem);

        Dictionary<ushort, IAnySubmoduleItemBase> GetDeviceAccessPointDefaultSubmoduleItems();

        IModuleItem GetModule(string moduleId);

        string GetSubSlotName(ushort subSlotNumber);

        IValueItem GetValueItem(string valueItemTarget);

        bool IsInterfaceSubmoduleInSubslot(string moduleId, ushort subslotNumber);

        string TranslateGsdmlText(string gsdmlResource);

        ushort GetInterfaceSubslotNumber();
    }
}
