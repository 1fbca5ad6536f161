/*
 * Extension methods that find the device access point behind a DTM, look up a module by id, gather
 * the slot numbers of a usable module and test whether a slot is fixed. GetDeviceAccessPoint
 * either takes the item a generic device DTM already holds or loads it from the profile file named
 * in the DTM's device-type parameters, completing it with implicit data before returning it.
 */
using Jigfdt.Fdt100;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Resources;
using BelneVel.Dtms.Profinet.Xml.Gsdml;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using XmlDeviceAccesspointItem = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.DtmDeviceType;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    internal static partial class Extentions
    {
        public static IDeviceAccessPointItem GetDeviceAccessPoint(this IDtm dtm)
        {
            if (dtm == null)
                throw new ArgumentNullException("dtm");
            GenericProfinetDeviceDtm genericProfinetDeviceDtm = dtm as GenericProfinetDeviceDtm;
            if (genericProfinetDeviceDtm != null)
                return genericProfinetDeviceDtm.DeviceAccessPointItem;
            // Communication DTMs have no access point, so they return null before their parameters
            // are read.
            if (dtm is ProfinetCommunicationDtm)
                return null;
            XmlDeviceAccesspointItem dtmDeviceType = dtm.GetParameters().fdt_DtmDeviceType;
            // deviceTypeId is only meaningful when deviceTypeIdSpecified is set; without it the
            // method returns null instead of loading a profile.
            if (dtmDeviceType != null && dtmDeviceType.deviceTypeIdSpecified)
            {
                // The information path is preferred, and deviceTypeInformation is used only when
                // the path is null.
                ISO15745Profile fromFile = ISO15745Profile.LoadFromFile(dtmDeviceType.deviceTypeInformationPath ?? dtmDeviceType.deviceTypeInformation);
                IDeviceAccessPointItem accessPointItem = fromFile.ProfileBody.ApplicationProcess.DeviceAccessPointList.GetByDeviceTypeId(dtmDeviceType.deviceTypeId);
                // The access point is completed from the profile's module list before it is handed
                // back, so callers receive it with its implicit data already filled in.
                GsdmlCompleter.CreateImplicitData(accessPointItem, fromFile.ProfileBody.ApplicationProcess.ModuleList, typeof(ProfinetWrapperDtmResources).Name);
                return accessPointItem;
            }
            return null;
        }

        /// <summary>
        /// Matches Id with ordinal string equality and returns null when no module has that id.
        /// </summary>
        public static ModuleItem GetModuleByModulteItemTarget(this Collection<ModuleItem> modules, string moduleItemTarget)
        {
            return modules.FirstOrDefault(module => module.Id == moduleItemTarget);
        }

        /// <summary>
        /// Concatenates fixed, allowed and used slots in that order without removing duplicates;
        /// FixedInSlots {1} and AllowedInSlots {1,2} give [1,1,2]. Null lists are skipped.
        /// </summary>
        public static IList<ushort> GetSlots(this ModuleItemRef useableModule)
        {
            List<ushort> ushortList = new List<ushort>();
            if (useableModule.FixedInSlots != null && useableModule.FixedInSlots.Values != null)
                ushortList.AddRange(useableModule.FixedInSlots.Values);
            if (useableModule.AllowedInSlots != null && useableModule.AllowedInSlots.Values != null)
                ushortList.AddRange(useableModule.AllowedInSlots.Values);
            if (useableModule.UsedInSlots != null && useableModule.UsedInSlots.Values != null)
                ushortList.AddRange(useableModule.UsedInSlots.Values);
            return ushortList;
        }

        /// <summary>
        /// Only FixedInSlots is checked, so a slot listed as allowed or used alone yields false, as
        /// does an empty collection.
        /// </summary>
        public static bool IsFixedSlot(this Collection<ModuleItemRef> usableModules, ushort slotNumber)
        {
            foreach (ModuleItemRef moduleItemRef in usableModules)
            {
                if (moduleItemRef.FixedInSlots != null && moduleItemRef.FixedInSlots.Values != null && moduleItemRef.FixedInSlots.Values.Any(value => slotNumber == value))
                    return true;
            }
            return false;
        }
    }
}
