/*
 * Fills in implied values once a device access point and its modules have been read, changing
 * everything in place. Null arrays become empty arrays. Allowed slot and subslot ranges are
 * completed from the used, fixed and physical ranges. Virtual submodules get fixed subslots, and
 * system-defined submodules get default subslot numbers, IDs and a subslot list. The public
 * CreateImplicitData walks the DAP's module references, completes each referenced module found in
 * modulesList, and records a warning for each missing target. It then completes the DAP's own
 * submodule data through a temporary ModuleItem and copies the replaced arrays back.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.Common.ErrorHandling;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Data;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public static class GsdmlCompleter
    {
        /// <summary>
        /// Behaves like the three-argument overload, with an empty resource name in the warnings.
        /// </summary>
        public static List<DtmMessageInfo> CreateImplicitData(this IDeviceAccessPointItem deviceAccessPointItem, ICollection<IModuleItem> modulesList)
        {
            return deviceAccessPointItem.CreateImplicitData(modulesList, "");
        }

        /// <summary>
        /// Returns one warning for each module reference whose ModuleItemTarget matches no Id in
        /// modulesList. A module referenced more than once is completed again on each reference.
        /// modulesList must not be null when references exist, since FirstOrDefault throws on a
        /// null source.
        /// </summary>
        public static List<DtmMessageInfo> CreateImplicitData(this IDeviceAccessPointItem deviceAccessPointItem, ICollection<IModuleItem> modulesList, string resourceName)
        {
            var warningsList = new List<DtmMessageInfo>();
            if(deviceAccessPointItem.UseableModules == null)
            {
                deviceAccessPointItem.UseableModules = new ModuleItemRef[0];
            }
            foreach (var moduleItemRef in deviceAccessPointItem.UseableModules)
            {
                // The range is completed even when the referenced module is missing, with the
                // DAP's PhysicalSlots as the fallback.
                moduleItemRef.AllowedInSlots = GetCompletedAllowedInSlotsRange(moduleItemRef.AllowedInSlots, moduleItemRef.UsedInSlots, moduleItemRef.FixedInSlots, deviceAccessPointItem.PhysicalSlots);
                var currentModuleItemRef = moduleItemRef;
                // If Ids repeat, the first module with a matching Id wins.
                var moduleItem = modulesList.FirstOrDefault(m => m.Id == currentModuleItemRef.ModuleItemTarget);
                if (moduleItem == null)
                {
                    warningsList.Add(CreateDtmMessageInfo(currentModuleItemRef, resourceName));
                }
                else
                {
                    moduleItem.CreateImplicitData();
                }
            }
            // The wrapper shares the DAP's arrays and objects, so changes made to their elements
            // reach the DAP directly. Only the arrays that the completion replaces must be copied
            // back below.
            var moduleItemAsAsDAP = GetDeviceAccessPointAsModule(deviceAccessPointItem);
            moduleItemAsAsDAP.CreateImplicitData();
            deviceAccessPointItem.VirtualSubmoduleList = moduleItemAsAsDAP.VirtualSubmoduleList;
            deviceAccessPointItem.UseableSubmodules = moduleItemAsAsDAP.UseableSubmodules;
            deviceAccessPointItem.SubslotList = moduleItemAsAsDAP.SubslotList;
            return warningsList;
        }

        private static DtmMessageInfo CreateDtmMessageInfo(IModuleItemRef moduleItemRef, string resourceName)
        {
            return new DtmMessageInfo()
            {
                MessageResource = resourceName,
                MessageKey = "Profinet_Error_Module",
                MessageArguments = new List<string>()
                                                       {
                                                           moduleItemRef.ModuleItemTarget,
                                                       }
            };
        }

        /// <summary>
        /// Appends each value of rangeToAdd that range lacks, keeping order. For example, {1,2}
        /// plus {2,5} gives {1,2,5}.
        /// </summary>
        private static void AddRangeValues(this Range<ushort> range, Range<ushort> rangeToAdd)
        {
            foreach (var value in rangeToAdd.Values.Where(v => !range.Values.Contains(v)))
            {
                range.Values.Add(value);
            }
        }

        /// <summary>
        /// Steps run in this order: null lists become empty, virtual submodules are completed,
        /// subslot ranges are completed, then system-defined submodules are handled. A module
        /// without a SystemDefinedSubmoduleList keeps its SubslotList untouched, even when it is
        /// null.
        /// </summary>
        private static void CreateImplicitData(this IModuleItem moduleItem)
        {
            if (moduleItem.VirtualSubmoduleList == null)
            {
                moduleItem.VirtualSubmoduleList = new VirtualSubmoduleItem[0];
            }
            if (moduleItem.UseableSubmodules == null)
            {
                moduleItem.UseableSubmodules = new SubmoduleItemRef[0];
            }
            CreateImplicitData(moduleItem.VirtualSubmoduleList);

            moduleItem.UseableSubmodules.ForEach(itemRef =>
            {
                itemRef.AllowedInSubslots = GetCompletedAllowedInSlotsRange(itemRef.AllowedInSubslots, itemRef.UsedInSubslots, itemRef.FixedInSubslots, moduleItem.PhysicalSubslots);
            });

            var systemDefinedSubmoduleList = moduleItem.SystemDefinedSubmoduleList;
            if (systemDefinedSubmoduleList == null)
            {
                return;
            }
            var interfaceSubmodule = systemDefinedSubmoduleList.InterfaceSubmoduleItem;
            if (interfaceSubmodule != null)
            {
                if (!interfaceSubmodule.SubslotNumberSpecified)
                {
                    // An interface submodule without an explicit subslot number gets 0x8000, and
                    // SubslotNumberSpecified stays false.
                    interfaceSubmodule.SubslotNumber = 0x8000;
                }
            }

            var portSubmodules = systemDefinedSubmoduleList.PortSubmodules;
            bool portSubmodulesSpecified = portSubmodules != null;
            if (portSubmodulesSpecified)
            {
                // A port without a specified, non-empty Id gets TextId#SubmoduleIdentNumber; for
                // example, TextId P1 with ident 2 gives P1#2. The port is then marked as
                // specified, so a later pass keeps that Id.
                portSubmodules.Where(portSubmodule => !(portSubmodule.IdSpecified && !string.IsNullOrEmpty(portSubmodule.Id))).ForEach(portSubmodule =>
                {
                    portSubmodule.Id = string.Format("{0}#{1}", portSubmodule.TextId, portSubmodule.SubmoduleIdentNumber);
                    portSubmodule.IdSpecified = true;
                });
            }

            // A non-empty SubslotList is kept. Otherwise it is rebuilt from the interface and port
            // submodules, which relies on the defaults set above.
            if (moduleItem.SubslotList == null || moduleItem.SubslotList.Length == 0)
            {
                moduleItem.SubslotList = InitSubSlotIfNull(interfaceSubmodule, portSubmodulesSpecified, portSubmodules).ToArray();
            }
        }

        /// <summary>
        /// Lists the interface submodule first, then each port in array order, copying the subslot
        /// number and TextId of each. An interface with no explicit number plus two ports yields
        /// three items, the first at 0x8000. When neither exists, the result is an empty list.
        /// </summary>
        private static IEnumerable<SubslotItem> InitSubSlotIfNull(IInterfaceSubmoduleItem interfaceSubmodule, bool portSubmodulesSpecified, IPortSubmoduleItemBuiltin[] portSubmodules)
        {
            var subslots = new List<SubslotItem>();
            if (interfaceSubmodule != null)
            {
                subslots.Add(new SubslotItem
                {
                    SubslotNumber = interfaceSubmodule.SubslotNumber,
                    TextId = interfaceSubmodule.TextId,
                });
            }

            if (portSubmodulesSpecified)
            {
                subslots.AddRange(portSubmodules.Select(portSubmodule => new SubslotItem
                {
                    SubslotNumber = portSubmodule.SubslotNumber,
                    TextId = portSubmodule.TextId,
                }));
            }

            return subslots;
        }

        /// <summary>
        /// The counter starts at 1 and advances only when a submodule lacks FixedInSubslots. Of
        /// three submodules where the second already has a range, the first gets 1 and the third
        /// gets 2.
        /// </summary>
        private static void CreateImplicitData(this IEnumerable<IVirtualSubmoduleItem> virtualSubModuleItems)
        {
            ushort index = 1;
            foreach (var virtualSubmoduleItem in virtualSubModuleItems)
            {
                if (virtualSubmoduleItem.RecordDataList == null)
                {
                    // A missing RecordDataList becomes one with an empty ParameterRecordItems
                    // array.
                    virtualSubmoduleItem.RecordDataList = new RecordDataList()
                    {
                        ParameterRecordItems = new ParameterRecordDataItem[0]

                    };
                }
                if (virtualSubmoduleItem.FixedInSubslots == null)
                {
                    virtualSubmoduleItem.FixedInSubslots = new Range<ushort>(index++);
                }
            }
        }

        /// <summary>
        /// If allowed, used and fixed are all null, the result is physicalSlots itself, not a copy.
        /// If allowed is null but used or fixed is given, the result starts empty and takes their
        /// values: used {2,3} and fixed {3,4} give {2,3,4}. If allowed is given, the used and fixed
        /// values are appended to it in place. If physicalSlots is also null, the result is new
        /// Range(0), left unchanged.
        /// </summary>
        private static Range<ushort> GetCompletedAllowedInSlotsRange(Range<ushort> allowedInSlots, Range<ushort> usedInSlots, Range<ushort> fixedInSlots, Range<ushort> physicalSlots)
        {
            var completedAllowedInSlots = allowedInSlots;
            if (completedAllowedInSlots == null && usedInSlots == null && fixedInSlots == null)
            {
                completedAllowedInSlots = physicalSlots;
            }

            if (completedAllowedInSlots == null)
            {
                completedAllowedInSlots = new Range<ushort>(0);
                if (usedInSlots != null || fixedInSlots != null)
                {
                    // Clearing removes whatever the new range holds, so only the used and fixed
                    // values remain.
                    completedAllowedInSlots.Values.Clear();
                }
            }

            if (usedInSlots != null)
            {
                AddRangeValues(completedAllowedInSlots, usedInSlots);
            }

            if (fixedInSlots != null)
            {
                AddRangeValues(completedAllowedInSlots, fixedInSlots);
            }
            return completedAllowedInSlots;
        }

        /// <summary>
        /// Copies references, not contents, of the DAP's submodule data.
        /// </summary>
        private static IModuleItem GetDeviceAccessPointAsModule(IDeviceAccessPointItem deviceAccessPointItem)
        {
            return new ModuleItem()
            {
                PhysicalSubslots = deviceAccessPointItem.PhysicalSubslots,
                SubslotList = deviceAccessPointItem.SubslotList,
                SystemDefinedSubmoduleList = deviceAccessPointItem.SystemDefinedSubmoduleList,
                UseableSubmodules = deviceAccessPointItem.UseableSubmodules,
                VirtualSubmoduleList = deviceAccessPointItem.VirtualSubmoduleList,
            };
        }
    }
}
