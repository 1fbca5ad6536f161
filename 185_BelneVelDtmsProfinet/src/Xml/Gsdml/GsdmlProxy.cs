/*
 * Wraps a parsed GSDML profile and one device access point to answer lookups about modules,
 * submodules, subslots, values and translated texts. The constructor builds the translated text
 * table once from the application process's external texts, while later lookups read the
 * application process live from the profile. The access point is turned on demand into a cached
 * module item, so module lookups can treat it like any listed module. Subslot maps are built from
 * a module's virtual, interface and port submodules plus those it declares as useable. Two port
 * flags are computed on first read and cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
    public class GsdmlProxy : IGsdmlProxy
    {
        /// <summary>
        /// Subslot number returned by GetInterfaceSubslotNumber when the access point declares no
        /// interface submodule.
        /// </summary>
        public const ushort StandardInterfaceSubslotNumber = 32768;
        private readonly IISO15745Profile profile;
        private ModuleItem deviceAccessPointModuleItem;
        /// <summary>
        /// Nullable so the lazily computed answer can be cached; null means not yet computed.
        /// </summary>
        private bool? deviceHasFixedNumberOfPorts;
        private bool? deviceHasPortsOnlyInDap;
        private IEnumerable<IText> textFallback;

        /// <summary>
        /// Text resources are read from the profile here, so the profile's application process and
        /// external texts must already be present at construction.
        /// </summary>
        public GsdmlProxy(IISO15745Profile profile, IDeviceAccessPointItem deviceAccessPointItem)
        {
            this.profile = profile;
            DeviceAccessPointItem = deviceAccessPointItem;
            SetGsdmlResources();
        }

        public bool DeviceHasFixedNumberOfPorts
        {
            // The assignment inside the expression stores the result, so the check runs only on
            // the first read.
            get { return deviceHasFixedNumberOfPorts ?? (deviceHasFixedNumberOfPorts = CheckIfDeviceHasFixedNumberOfPorts()).Value; }
        }

        public bool DeviceHasPortsOnlyInDap
        {
            get { return deviceHasPortsOnlyInDap ?? (deviceHasPortsOnlyInDap = CheckIfDeviceHasPortsOnlyInDap()).Value; }
        }


        public IEnumerable<IModuleItem> DeviceModules
        {
            get { return ApplicationProcess.ModuleList; }
        }

        public IEnumerable<IAnySubmoduleItemBase> DeviceSubmodules
        {
            get { return ApplicationProcess.SubmoduleList; }
        }

        public IDeviceAccessPointItem DeviceAccessPointItem { get; }

        private ModuleItem DeviceAccessPointModuleItem
        {
            // Built once and reused, so every GetModule call for the access point id returns the
            // same object.
            get { return deviceAccessPointModuleItem ?? (deviceAccessPointModuleItem = GetDeviceAccessPointAsModule()); }
        }

        public bool IsInterfaceSubmoduleInSubslot(string moduleId, ushort subslotNumber)
        {
            // If the module has no system-defined list or no interface submodule, the chain yields
            // null and the comparison below is false.
            var moduleSubslotNumber = GetModule(moduleId).SystemDefinedSubmoduleList?.InterfaceSubmoduleItem?.SubslotNumber;
            return moduleSubslotNumber == subslotNumber;
        }

        public IPortSubmoduleItemBase CheckAndGetGsdmlPortSubmodule(string moduleId, ushort subslotNumber, string subModuleId)
        {
            var module = GetModule(moduleId);
            IPortSubmoduleItemBase gsdmlPortSubmodule = null;
            if (module.SystemDefinedSubmoduleList?.PortSubmodules != null)
            {
                // A port submodule declared in the module's own system-defined list takes priority
                // over the device-wide lookup below.
                gsdmlPortSubmodule = module.SystemDefinedSubmoduleList.PortSubmodules.FirstOrDefault(x => x.SubslotNumber == subslotNumber);
            }

            var gsdmlSubmodule = DeviceSubmodules.FirstOrDefault(x => x.Id == subModuleId);

            // The 'as' cast yields null for a non-port submodule, so the result is null when
            // neither source gives a port submodule.
            return gsdmlPortSubmodule ?? gsdmlSubmodule as IPortSubmoduleItemBase;
        }

        public IEnumerable<IAnySubmoduleItemBase> GetAllAvailableSubmodules(IModuleItem gsdmlModuleItem)
        {
            if (gsdmlModuleItem == null)
            {
                // A null module gives null rather than an empty sequence.
                return null;
            }
            // Only the submodules are kept here; their subslot numbers are dropped.
            var builtInModules = GetBuiltInSubmodulesBySubslotNumber(gsdmlModuleItem).Select(k => k.Value);
            if (gsdmlModuleItem.UseableSubmodules == null)
            {
                return builtInModules;
            }
            // Each reference is resolved against the device-wide submodule list by id; a reference
            // with no match yields a null entry.
            var useableModules = gsdmlModuleItem.UseableSubmodules.Select(u => DeviceSubmodules.FirstOrDefault(x => x.Id == u.SubmoduleItemTarget));
            // Union drops entries equal to ones already yielded, so a submodule that is both built
            // in and useable appears once.
            return builtInModules.Union(useableModules);
        }

        public IEnumerable<T> GetAvailableSubmodules<T>(string moduleId) where T : IAnySubmoduleItemBase
        {
            return GetAllAvailableSubmodules(GetModule(moduleId)).OfType<T>();
        }

        public Dictionary<ushort, IAnySubmoduleItemBase> GetDeviceAccessPointDefaultSubmoduleItems()
        {
            return GetDefaultSubmoduleItems(DeviceAccessPointModuleItem);
        }

        /// <summary>
        /// Maps each occupied subslot number to its submodule: built-in ones first, then each
        /// useable submodule at every subslot it is fixed or used in. For example, a reference
        /// fixed in 1 and used in 1 and 2 adds subslots 1 and 2 once each, because the two lists
        /// are unioned. Dictionary.Add throws if a subslot is already taken, including by a
        /// built-in submodule.
        /// </summary>
        public Dictionary<ushort, IAnySubmoduleItemBase> GetDefaultSubmoduleItems(IModuleItem gsdmlModuleItem)
        {
            var builtInModules = GetBuiltInSubmodulesBySubslotNumber(gsdmlModuleItem);
            if (gsdmlModuleItem.UseableSubmodules != null)
            {
                foreach (var localItemRef in gsdmlModuleItem.UseableSubmodules)
                {
                    var fixedSubslots = localItemRef.FixedInSubslots == null ? new List<ushort>() : localItemRef.FixedInSubslots.Values;
                    var usedSubslots = localItemRef.UsedInSubslots == null ? new List<ushort>() : localItemRef.UsedInSubslots.Values;
                    var fixedUsedSubslots = fixedSubslots.Union(usedSubslots);
                    // May be null when no device submodule has the target id; the null is still
                    // stored at each of its subslots.
                    var subModule = DeviceSubmodules.FirstOrDefault(x => x.Id == localItemRef.SubmoduleItemTarget);
                    foreach (var subslotNumber in fixedUsedSubslots)
                    {
                        builtInModules.Add(subslotNumber, subModule);
                    }
                }
            }
            return builtInModules;
        }

        public IModuleItem GetModule(string moduleId)
        {
            // The access point id is checked first, so it resolves to the synthesized module item
            // rather than a module list entry; an unknown id yields null.
            return moduleId == DeviceAccessPointItem.ID ? DeviceAccessPointModuleItem : ApplicationProcess.ModuleList.FirstOrDefault(module => module.Id == moduleId);
        }

        public string GetSubSlotName(ushort subSlotNumber)
        {
            var subSlotItem = DeviceAccessPointItem.SubslotList.FirstOrDefault(s => s.SubslotNumber == subSlotNumber);
            if (subSlotItem == null)
            {
                // Subslots not listed on the access point get an empty name rather than null.
                return string.Empty;
            }
            return TranslateGsdmlText(subSlotItem.TextId);
        }

        public IValueItem GetValueItem(string valueItemTarget)
        {
            return ApplicationProcess.ValueList.FirstOrDefault(v => v.Id == valueItemTarget);
        }

        public string TranslateGsdmlText(string gsdmlResource)
        {
            // Looks the id up in the table built at construction, with the primary language texts
            // as fallback.
            return TranslatedTexts.TranslateGsdmlText(gsdmlResource, textFallback);
        }

        public ushort GetInterfaceSubslotNumber()
        {
            var interfaceItem = DeviceAccessPointItem?.SystemDefinedSubmoduleList?.InterfaceSubmoduleItem;
            // Falls back to the constant when the access point, its system-defined list or its
            // interface submodule is missing.
            return interfaceItem == null ? StandardInterfaceSubslotNumber : interfaceItem.SubslotNumber;
        }

        /// <summary>
        /// Collects the submodules a module carries itself: virtual submodules at each subslot they
        /// are fixed in, then the interface submodule and the port submodules at their own subslot
        /// numbers. A second entry for the same subslot makes Add throw, so these must not share a
        /// subslot.
        /// </summary>
        private static Dictionary<ushort, IAnySubmoduleItemBase> GetBuiltInSubmodulesBySubslotNumber(IModuleItem moduleItem)
        {
            var modules = new Dictionary<ushort, IAnySubmoduleItemBase>();
            foreach (var virtSubItem in moduleItem.VirtualSubmoduleList.Where(x => x.FixedInSubslots != null))
            {
                foreach (var subslotNumber in virtSubItem.FixedInSubslots.Values)
                {
                    // The submodule's TextId becomes its own id, or the module id when it has
                    // none.
                    virtSubItem.TextId = String.IsNullOrEmpty(virtSubItem.Id) ? moduleItem.Id : virtSubItem.Id;
                    modules.Add(subslotNumber, virtSubItem);
                }
            }
            if (moduleItem.SystemDefinedSubmoduleList != null)
            {
                var interfaceSubmoduleItem = moduleItem.SystemDefinedSubmoduleList.InterfaceSubmoduleItem;
                if (interfaceSubmoduleItem != null)
                {
                    modules.Add(interfaceSubmoduleItem.SubslotNumber, interfaceSubmoduleItem);
                }
                if (moduleItem.SystemDefinedSubmoduleList.PortSubmodules != null)
                {
                    foreach (var portSubmodule in moduleItem.SystemDefinedSubmoduleList.PortSubmodules)
                    {
                        modules.Add(portSubmodule.SubslotNumber, portSubmodule);
                    }
                }
            }
            return modules;
        }

        /// <summary>
        /// Read through the profile on every access, not cached.
        /// </summary>
        public IApplicationProcess ApplicationProcess
        {
            get { return profile.ProfileBody.ApplicationProcess; }
        }

        private Dictionary<CultureInfo, IEnumerable<IText>> Texts { get; set; }
        private SortedList<string, string> TranslatedTexts { get; set; }

        /// <summary>
        /// Tries cultures in order: current UI, installed UI, current, two fixed cultures built
        /// from numeric identifiers, then invariant. Returns the first non-null match, or the
        /// fallback if none matches.
        /// </summary>
        private static T SelectCulture<T>(IDictionary<CultureInfo, T> resources, T fallback)
            where T : class
        {
            return resources.SelectCulture(CultureInfo.CurrentUICulture) ??
                   resources.SelectCulture(CultureInfo.InstalledUICulture) ??
                   resources.SelectCulture(CultureInfo.CurrentCulture) ??
                   resources.SelectCulture(new CultureInfo(9)) ??
                   resources.SelectCulture(new CultureInfo(1033)) ??
                   resources.SelectCulture(CultureInfo.InvariantCulture) ??
                   fallback;
        }

        /// <summary>
        /// A new list is built on each read, so changes a caller makes to it do not reach later
        /// reads.
        /// </summary>
        public static IList<int> PortSubmoduleSubSlotNumbers
        {
            get
            {
                return new List<int>
                {
                    32769,
                    32770,
                    32771,
                    32772
                };
            }
        }

        /// <summary>
        /// True only when ports exist solely in the access point and the access point offers no
        /// useable submodules that could add more. Reading DeviceHasPortsOnlyInDap computes and
        /// caches that flag if needed.
        /// </summary>
        private bool CheckIfDeviceHasFixedNumberOfPorts()
        {
            var deviceAccessPointItem = GetModule(DeviceAccessPointItem.ID); ;
            var hasUseableModules = deviceAccessPointItem.UseableSubmodules != null && deviceAccessPointItem.UseableSubmodules.Any();
            return DeviceHasPortsOnlyInDap && !hasUseableModules;
        }

        /// <summary>
        /// Scans each module the access point lists as useable; if any of them can carry a port
        /// submodule, built in or useable, ports are not limited to the access point. With no
        /// useable modules the loop does not run and the answer is true.
        /// </summary>
        private bool CheckIfDeviceHasPortsOnlyInDap()
        {
            var useableModules = DeviceAccessPointItem.UseableModules.Select(um => um.ModuleItemTarget);
            foreach (var moduleTargetId in useableModules)
            {
                var module = GetModule(moduleTargetId);
                var getAllAvailableSubmodules = GetAllAvailableSubmodules(module).Any(sm => sm is PortSubmoduleItemBase);
                if (getAllAvailableSubmodules)
                {
                    return false;
                }
            }
            return true;
        }

        private ModuleItem GetDeviceAccessPointAsModule()
        {
            // Copies the access point's module-level properties into a new module item so
            // module-based helpers such as GetDefaultSubmoduleItems work on it.
            return new ModuleItem
            {
                Id = DeviceAccessPointItem.ID,
                ModuleInfo = DeviceAccessPointItem.ModuleInfo,
                ModuleIdentNumber = DeviceAccessPointItem.ModuleIdentNumber,
                PhysicalSubslots = DeviceAccessPointItem.PhysicalSubslots,
                ModuleIdentNumberSpecified = DeviceAccessPointItem.ModuleIdentNumberSpecified,
                RequiredSchemaVersion = DeviceAccessPointItem.RequiredSchemaVersion,
                SubslotList = DeviceAccessPointItem.SubslotList,
                SystemDefinedSubmoduleList = DeviceAccessPointItem.SystemDefinedSubmoduleList,
                UseableSubmodules = DeviceAccessPointItem.UseableSubmodules,
                VirtualSubmoduleList = DeviceAccessPointItem.VirtualSubmoduleList
            };
        }

        private void SetGsdmlResources()
        {
            // Texts is keyed by culture; textFallback keeps the primary language texts for when no
            // culture matches.
            Texts = ApplicationProcess.ExternalTexts.GetTextsByCultureInfo();
            textFallback = ApplicationProcess.ExternalTexts.PrimaryLanguage.Texts;
            TranslateTexts();
        }

        private void TranslateTexts()
        {
            // If either source is missing, no table is built.
            if (textFallback == null || Texts == null)
            {
                TranslatedTexts = null;
                return;
            }
            // Keeps the first text per TextId so ToDictionary below does not throw on duplicate
            // ids.
            var localeTexts = SelectCulture(Texts, textFallback).GroupBy(x => x.TextId).Select(x => x.First());
            // SortedList keeps the table ordered by text id.
            TranslatedTexts = new SortedList<string, string>((localeTexts).ToDictionary(k => k.TextId, v => v.Value));
        }
    }
}
