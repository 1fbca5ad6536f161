/*
 * Repairs the parameters of PROFINET device DTMs in the FDT projects of a controller during a
 * solution update. UpdateToolsForController passes both controllers to the base-class
 * UpdateAllFdtProjects, and UpdateFdtProject walks the device DTMs under each single-channel
 * PROFINET IO DTM, handing each one to RepairProfinet. RepairProfinet parses the DTM's parameter
 * XML and builds a GsdmlProxy from the device description stored in the DTM. It then corrects the
 * slot-0 module name, drops submodules on subslots the description does not define, and renames
 * fixed virtual submodules before writing the parameters back. A failure on one device is logged
 * as a warning, and the loop goes on to the next device.
 */
namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Syritia.Fdt.Container;
    using Atoms.Device;
    using CoreUtil.Logging;
    using Dtms.Base.Base;
    using Dtms.Common;
    using Dtms.Common.Xml.FDTProfinetIOParameterSchema;
    using Dtms.Profinet;
    using Dtms.Profinet.Xml.Gsdml;
    using Dtms.Profinet.Xml.Gsdml.Interfaces;
    using MadaConfiguration;
    using Properties;
    using DTMParameterSchema = Dtms.Common.Xml.DTMParameterSchema;
    using System.IO;
    using Dtms.Base.Persistency;

    /// <summary>
    /// A class for upgrading to 3100.
    /// </summary>
    public class From3100Updater : SolutionUpdaterBase
    {
        /// <summary>
        /// BrisaLio Log.
        /// </summary>
        private static readonly MessageLogger BrisaLioLog = new MessageLogger(
                                                       "General",
                                                       "BelneVel.BrisaLio.Properties.Resources");

        /// <summary>
        /// Updates to tools for controller.
        /// </summary>
        /// <param name="newController">The new controller.</param>
        /// <param name="oldController">The old controller.</param>
        protected override void UpdateToolsForController(IDeviceController newController, IDeviceController oldController)
        {
            // All the work for this version step goes through UpdateAllFdtProjects, and no other
            // tool data is touched here.
            this.UpdateAllFdtProjects(newController, oldController);
        }

        /// <summary>
        /// Updates FDT Project.
        /// </summary>
        /// <param name="fdtProject">The FDT project.</param>
        /// <param name="controller">The controller.</param>
        protected override void UpdateFdtProject(IProject fdtProject, IDeviceController controller)
        {
            // Retrieve all DTMs with single communication channel and a child DTM on the communication channel
            var profinetDtmCandidates =
                from c in fdtProject.GetDtmsWithSingleCommunicationChannel("PROFINET IO", true)
                where c.Children.Any()
                select c;

            // The candidates have one PROFINET IO channel and at least one child, so Children[0]
            // below always exists.
            foreach (var dtm in profinetDtmCandidates)
            {
                // The first child is expected to be the channel proxy, and a DTM whose first child
                // is some other type is skipped without a message.
                IFdtChannelProxy profinetChProxy = dtm.Children[0] as IFdtChannelProxy;
                if (null != profinetChProxy)
                {
                    // update the device properties and submodule list of each child
                    foreach (var childDtm in profinetChProxy.Children.OfType<IDtmProxy>())
                    {
                        // Each device has its own try block, so a failure logs a warning with the
                        // DTM's name (empty when it has none) and the full exception, and the
                        // remaining siblings are still repaired.
                        try
                        {
                            this.RepairProfinet(childDtm);
                        }
                        catch (Exception e)
                        {
                            BrisaLioLog.AddWarning("DtmUpdateFailed", string.IsNullOrEmpty(childDtm.Name) ? string.Empty : childDtm.Name);
                            DebugLogger.WriteError(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the first device and first AR of the first bus and returns the first module of
        /// that AR as the slot-0 module. It returns null when the device list, the device or its AR
        /// list is missing or empty.
        /// </summary>
        private static Module GetModuleOnSlot0(DTMParameterSchema.DTMParameterRoot dtmParameters)
        {
            DeviceList deviceList = dtmParameters.DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList;
            if (deviceList == null || deviceList.Device == null || !deviceList.Device.Any())
            {
                return null;
            }

            var firstDevice = deviceList.Device[0];
            if (firstDevice == null || firstDevice.AR == null
                || !firstDevice.AR.Any())
            {
                return null;
            }

            var firstAR = firstDevice.AR[0];
            return firstAR?.ModuleList?.FirstOrDefault();
        }

        /// <summary>
        /// Returns the union of the subslot numbers declared on the device access point and the
        /// keys of its default submodule items, cast to uint. Union drops duplicates, so a subslot
        /// 1 found in both sources appears once.
        /// </summary>
        private static IEnumerable<uint> GetAllSubSlotNumbersFromDAP(IGsdmlProxy gsdmlProxy)
        {
            var deviceDefaultSubModItemsDic = gsdmlProxy.GetDeviceAccessPointDefaultSubmoduleItems();
            return
                gsdmlProxy.DeviceAccessPointItem.SubslotList.Select(subSlot => subSlot.SubslotNumber).Union(
                    deviceDefaultSubModItemsDic.Keys.Select(k => (uint)k));
        }

        /// <summary>
        /// The parameter XML is parsed into an object tree, edited in place and serialized back at
        /// the end. If no proxy can be built, nothing is written.
        /// </summary>
        private void RepairProfinet(IDtmProxy dtmProxy)
        {
            var dtmParameters = DTMParameterSchema.DTMParameterRoot.Parse(dtmProxy.GetParametersAsString());

            var gsdmlProxy = this.CreateGsdmlProxy(dtmProxy);
            if (null == gsdmlProxy)
            {
                Logger.WriteError(string.Format(Resources.GsdmlProxyCreationFailed, dtmProxy.Name));
                return;
            }

            var module = GetModuleOnSlot0(dtmParameters);

            // The slot-0 module's name has to match the DAP ID from the description, so on a
            // mismatch the slot, old name and new name are logged before the name is overwritten.
            if (!string.Equals(module.fdt_name, gsdmlProxy.DeviceAccessPointItem.ID))
            {
                BrisaLioLog.AddWarning("ModuleNameUpdated", dtmProxy.Name,
                                     module.slotNumber, module.fdt_name, gsdmlProxy.DeviceAccessPointItem.ID);
                module.fdt_name = gsdmlProxy.DeviceAccessPointItem.ID;
            }

            // Collects the existing Subslotnumbers of a device from gsdml file.
            var allSubSlotNumbersList = GetAllSubSlotNumbersFromDAP(gsdmlProxy).ToList();
            // An empty list means no subslots could be read from the description. This only logs a
            // warning, and the filter below then keeps every submodule.
            if (!allSubSlotNumbersList.Any())
            {
                Logger.WriteWarning(string.Format(Resources.ReadingGsdmlSubSlotFailed, dtmProxy.Name, gsdmlProxy.DeviceAccessPointItem));
            }
            // Removes the invalid submodules from the submodule list, if subslot numbers could be read.
            var submodules = (!allSubSlotNumbersList.Any()
                              ? module.SubModuleList
                              : (from subModule in module.SubModuleList
                                 where allSubSlotNumbersList.Contains(subModule.subSlotNumber)
                                 select subModule)).ToList();

            // Comparing the counts shows whether the filter removed anything. For example,
            // submodules on subslots 1, 0x8000 and 5, with only 1 and 0x8000 defined, leave two,
            // and one warning is logged for the module.
            if (module.SubModuleList.Count != submodules.Count)
            {
                BrisaLioLog.AddWarning("SubModuleListUpdate", dtmProxy.Name, module.slotNumber);
            }

            // The lookup uses the name corrected above, so the virtual submodule list belongs to
            // the DAP.
            var currentModule = gsdmlProxy.GetModule(module.fdt_name);

            // Renaming works on the filtered list before it replaces SubModuleList. It changes the
            // same SubModule objects that the parsed tree holds.
            this.RepairVirtualSubModules(submodules, currentModule.VirtualSubmoduleList, dtmProxy.Name);
            module.SubModuleList = submodules;

            // The DTM's parameters are written from here, and only after every edit has been made.
            dtmProxy.SetParameters(dtmParameters.ToString());
        }

        /// <summary>
        /// Rebuilds the GSDML view from the zipped device description held by a
        /// GenericDeviceDtmBase. It returns null if the DTM is another type, if the profile's
        /// vendor or device ID differs from the DTM's description, or if not exactly one DAP
        /// matches; the last two cases are logged.
        /// </summary>
        private GsdmlProxy CreateGsdmlProxy(IDtmProxy dtmProxy)
        {
            var genDevDtmBase = dtmProxy.EncapsulatedObject as GenericDeviceDtmBase;
            if (null == genDevDtmBase)
            {
                return null;
            }

            var profile = SerializerHelper.Deserialize<ISO15745Profile>(new MemoryStream(CompressionHelper.Unzip(genDevDtmBase.ContentOfDeviceDescriptionFile)));
            if (profile.ProfileBody.DeviceIdentity.VendorId != genDevDtmBase.DeviceDescription.ManufacturerId
                || profile.ProfileBody.DeviceIdentity.DeviceId != genDevDtmBase.DeviceDescription.DeviceTypeId)
            {
                Logger.WriteError(string.Format(Resources.ProfileNotFound, dtmProxy.Name, genDevDtmBase.DeviceDescription.ManufacturerId, genDevDtmBase.DeviceDescription.DeviceTypeId));
                return null;
            }

            // A DAP matches when its ID equals DtmSpecificData and its module ident number equals
            // SubDeviceTypeId.
            var daps =
                profile.ProfileBody.ApplicationProcess.DeviceAccessPointList.Where(
                    devAccPoint =>
                    devAccPoint.ID == genDevDtmBase.DeviceDescription.DtmSpecificData
                    && devAccPoint.ModuleIdentNumber == genDevDtmBase.DeviceDescription.SubDeviceTypeId).ToList();

            // No match and several matches are both rejected, each with its own message naming the
            // DTM and both search keys.
            if (daps.Count() > 1 || !daps.Any())
            {
                string msg = !daps.Any() ? Resources.DeviceAccessPointNotFound : Resources.SeveralDeviceAccessPoint;
                Logger.WriteError(string.Format(
                    msg,
                    dtmProxy.Name,
                    genDevDtmBase.DeviceDescription.DtmSpecificData,
                    genDevDtmBase.DeviceDescription.SubDeviceTypeId));
                return null;
            }

            var dap = daps.First();

            // Implicit data for the chosen DAP is filled in from the profile's module list before
            // the proxy wraps it.
            GsdmlCompleter.CreateImplicitData(dap, profile.ProfileBody.ApplicationProcess.ModuleList);

            return new GsdmlProxy(profile, dap);
        }

        /// <summary>
        /// For each virtual submodule with FixedInSubslots, every listed subslot is looked up among
        /// the compatible submodules. A submodule found there under a different name takes the
        /// virtual submodule's Id, and a warning records the old and new names. Subslots with no
        /// matching submodule are ignored.
        /// </summary>
        private void RepairVirtualSubModules(IList<SubModule> compatibleSubModules, IEnumerable<IVirtualSubmoduleItem> virtualSubmoduleList, string dtmName)
        {
            // Virtual submodules without FixedInSubslots cannot be tied to a subslot, so they are
            // left out, and a list with none left only logs a warning.
            var definedVirtualSubmoduleList = virtualSubmoduleList.Where(x => x.FixedInSubslots != null).ToList();
            if (!definedVirtualSubmoduleList.Any())
            {
                Logger.WriteWarning(string.Format(Resources.VirtualSubmodulesNotFound, dtmName));
            }

            foreach (var virtualSubmod in definedVirtualSubmoduleList)
            {
                // It is very likely that the virtual submodule defines only one subslot id.
                foreach (ushort subslot in virtualSubmod.FixedInSubslots.Values)
                {
                    // Only the first submodule on a given subslot is checked and renamed.
                    SubModule compatibleSubModule = compatibleSubModules.FirstOrDefault(compSubMod => compSubMod.subSlotNumber == subslot);
                    if (null != compatibleSubModule
                        && compatibleSubModule.fdt_name != virtualSubmod.Id)
                    {
                        string oldVirtSubModName = compatibleSubModule.fdt_name;
                        compatibleSubModule.fdt_name = virtualSubmod.Id;
                        BrisaLioLog.AddWarning(
                            "SubModuleNameUpdated", dtmName, compatibleSubModule.subSlotNumber,
                            oldVirtSubModName, virtualSubmod.Id);
                    }
                }
            }
        }
    }
}
