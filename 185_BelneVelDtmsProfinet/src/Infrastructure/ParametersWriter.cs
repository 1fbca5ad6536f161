/*
 * Copies the values edited for each slot and subslot into the DTM's Profinet parameter XML
 * objects. WriteParameterDataToDtm pairs each populated subslot with the DTM submodule at the same
 * slot and subslot numbers and first records the full-access flag. It then writes one of three
 * kinds of parameters: fast-startup data for the interface submodule, port record data for a GSDML
 * port submodule, or serialized record parameters for any other submodule. The application
 * relation, the DTM module list and the GSDML proxy are supplied once and shared by all writes.
 * Whenever the access point supports shared devices, the values arrays hold the shared-device
 * choice at index 0.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
    using BelneVel.Dtms.Common.UserInterface;
    using BelneVel.Dtms.Common.UserInterface.ModuleEditor;
    using BelneVel.Dtms.Common.Xml;
    using FDTProfinetIOParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
    using BelneVel.Dtms.Profinet.Interfaces;
    using BelneVel.Dtms.Profinet.UserInterface;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Enumerations;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

    /// <summary>
    /// Write the value in the parameter in the DTM (XML)
    /// </summary>
    internal class ParametersWriter
    {
        /// <summary>
        /// The application relation, passed to the fast-startup writer for interface submodules.
        /// </summary>
        private readonly FDTProfinetIOParameterSchema.AR ar;
        /// <summary>
        /// The DTM modules, looked up by slot number to find the submodule that each subslot writes
        /// into.
        /// </summary>
        private readonly List<FDTProfinetIOParameterSchema.Module> dtmModuleList;
        private readonly IFastStartupParameterWriter fsuParameterWriter;
        private readonly IGsdmlProxy gsdmlProxy;
        private readonly IProfinetParameterSerializer profinetParameterSerializer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametersWriter"/> class. 
        /// </summary>
        public ParametersWriter(
            FDTProfinetIOParameterSchema.AR applicationRelation,
            List<FDTProfinetIOParameterSchema.Module> dtmModuleList,
            IGsdmlProxy gsdmlProxy,
            IProfinetParameterSerializer profinetParameterSerializer)
        {
            if (applicationRelation == null)
            {
                throw new ArgumentNullException("applicationRelation");
            }

            if (dtmModuleList == null)
            {
                throw new ArgumentNullException("dtmModuleList");
            }

            if (gsdmlProxy == null)
            {
                throw new ArgumentNullException("gsdmlProxy");
            }

            this.ar = applicationRelation;
            this.gsdmlProxy = gsdmlProxy;
            // The fast-startup writer is built from the device access point item available at
            // construction time.
            this.fsuParameterWriter = new FastStartupParameterWriter(gsdmlProxy.DeviceAccessPointItem);
            this.dtmModuleList = dtmModuleList;
            this.profinetParameterSerializer = profinetParameterSerializer;
        }

        /// <summary>
        /// Write the select value of every parameter in our parameter list
        /// </summary>
        public void WriteParameterDataToDtm(IEnumerable<SlotDescription> slots)
        {
            if (slots == null)
            {
                throw new ArgumentNullException("slots");
            }

            // Slots without a module are skipped. The subslot loop below also skips subslots
            // without a module or without parameters, so their DTM submodules are not written.
            foreach (SlotDescription slot in slots.Where(s => s.Module != null))
            {
                SlotDescription currentSlot = slot;

                // get the appropriate module and submodule in the XML file
                FDTProfinetIOParameterSchema.Module dtmModule = this.dtmModuleList.FirstOrDefault(x => x.slotNumber == (ushort)currentSlot.Index);
                foreach (SlotDescription subslot in currentSlot.Subslots.Where(x => x.Module != null && x.Parameters != null))
                {
                    // The slot's module id, not the subslot's, identifies the device access point
                    // for the GSDML lookups below.
                    var deviceAccessPointId = slot.Module.Id;
                    var subSlotIndex = (ushort)subslot.Index;
                    var subModuleItem = subslot.Module.Id;
                    var dtmSubModule = dtmModule.GetSubModuleInSubSlot(subSlotIndex);

                    // fullAccess available?
                    this.WriteFullAccessParameter(dtmSubModule, subslot);

                    // The interface check comes first. Only a subslot that is not the interface is
                    // tested for a port submodule, and anything else falls back to the generic
                    // record parameters.
                    if (this.gsdmlProxy.IsInterfaceSubmoduleInSubslot(deviceAccessPointId, subSlotIndex))
                    {
                        var fastStartupParameters = new FastStartupParameters(
                            this.gsdmlProxy.DeviceAccessPointItem,
                            subslot);

                        this.fsuParameterWriter.WriteInterfaceSubmoduleParameters(this.ar, dtmSubModule, fastStartupParameters);
                    }
                    else
                    {
                        IPortSubmoduleItemBase gsdmlPortSubmodule = this.gsdmlProxy.CheckAndGetGsdmlPortSubmodule(deviceAccessPointId, subSlotIndex, subModuleItem);
                        if (gsdmlPortSubmodule != null)
                        {
                            this.WritePortSubmoduleParameters(dtmSubModule, (ushort)slot.Index, gsdmlPortSubmodule, subslot);
                        }
                        else
                        {
                            this.WriteAnySubmoduleParameters(dtmSubModule, subslot);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serializes each parameter value into the record data selected by the parameter's record
        /// index. Categories are taken in order, skipping "#SharedDevice", and each one consumes
        /// the next row of Values; within a category the parameters consume that row's values in
        /// order. Example: with shared devices supported, the first remaining category reads
        /// Values[1] and the second reads Values[2].
        /// </summary>
        private void WriteAnySubmoduleParameters(FDTProfinetIOParameterSchema.SubModule dtmSubModule, SlotDescription subslot)
        {
            var valueArrayIndex = this.gsdmlProxy.DeviceAccessPointItem.SharedDeviceSupported ? 1 : 0;  // "Shared_Device" param value is at 0, if supported

            foreach (var category in subslot.Parameters.Where(x => x.Id != "#SharedDevice"))
            {
                var valuesForCategory = subslot.Values[valueArrayIndex++];
                var valueIndex = 0;

                foreach (var parameter in category.Parameters)
                {
                    // Every parameter here must carry a ParameterReference tag. It supplies the
                    // record index and the GSDML reference that is passed to the serializer.
                    var refAndIndex = (ParameterReference)parameter.Tag;

                    var recParam = dtmSubModule.GetRecordParamData(refAndIndex.RecordIndex);

                    this.profinetParameterSerializer.Serialize(recParam.recordData, valuesForCategory[valueIndex++], refAndIndex.Reference);
                }
            }
        }

        /// <summary>
        /// Sets fullAccess and marks it as specified. Disallowed parameterization always gives
        /// false. Otherwise, when shared devices are supported, the boolean in Values[0][0]
        /// decides, and when they are not, the result is true. Example: shared devices supported
        /// with a first value of false gives fullAccess false.
        /// </summary>
        private void WriteFullAccessParameter(FDTProfinetIOParameterSchema.SubModule dtmSubModule, SlotDescription subslot)
        {
            bool isSharedParameterSupported = this.gsdmlProxy.DeviceAccessPointItem.SharedDeviceSupported;

            bool fullAccess = !subslot.ParameterizationDisallowed && (!isSharedParameterSupported || (bool)subslot.Values[0][0]);

            dtmSubModule.fullAccess = fullAccess;
            dtmSubModule.fullAccessSpecified = true;
        }

        /// <summary>
        /// Writes or deletes the port records. The auto-negotiation setting is read from
        /// Values[offset][0], with offset 1 when shared devices are supported, so a Values array of
        /// length 1 then leaves the setting at 0. A setting of 0 removes PDPortDataAdjust, and any
        /// other value writes it with the slot and subslot numbers. The fiber-optic check record
        /// gets power budget control only when that value is both specified and true, and the
        /// adjust record uses the first listed fiber-optic type.
        /// </summary>
        private void WritePortSubmoduleParameters(FDTProfinetIOParameterSchema.SubModule dtmSubModule, ushort slotNo, IPortSubmoduleItemBase gsdmlPortSubmodule, SlotDescription subslot)
        {
            // "Shared_Device" param value is at 0, if supported
            ushort offset = (ushort)(this.gsdmlProxy.DeviceAccessPointItem.SharedDeviceSupported ? 1 : 0);

            // init new val if combobox was not created
            ushort autonegSettingValue = 0;

            // check if combobox was created
            if (subslot.Values.Length >= offset + 1)
            {
                // content offset of array is defined by optionalValue
                autonegSettingValue = (ushort)((EnumerationValue)subslot.Values[offset][0]).Value;
            }

            // check if combobox was created and something was configured; no autonegSettingValue = "AutoNegotiation"
            if (autonegSettingValue == 0)
            {
                // delete record
                dtmSubModule.DeleteRecordParamData(Network.DceRpc.Pnio.PnioObjectIndex.SubslotPDPortDataAdjust);
            }
            else
            {
                // update record data (RecordId 0xF802)
                dtmSubModule.SetPortDataAdjust(slotNo, (ushort)subslot.Index, autonegSettingValue);

                // if no connections are saved also PDPortDataCheck must be deleted
                if (dtmSubModule.PartnerConnections.Count == 0)
                {
                    dtmSubModule.DeleteRecordParamData(Network.DceRpc.Pnio.PnioObjectIndex.SubslotPDPortDataCheck);
                }
            }

            // update PortFODataCheck
            if (gsdmlPortSubmodule.FiberOpticTypes != null && gsdmlPortSubmodule.FiberOpticTypes.Values.Count > 0)
            {
                // write fiber optic settings check record data
                dtmSubModule.SetPortFoDataCheck(gsdmlPortSubmodule.PowerBudgetControlSupported && gsdmlPortSubmodule.PowerBudgetControlSupportedSpecified);

                // write fiber optic settings adjust record data
                dtmSubModule.SetPortFoDataAdjust(gsdmlPortSubmodule.FiberOpticTypes.Values[0], 0);
            }
            else
            {
                // delete since this port does not support fiber optics
                dtmSubModule.DeleteRecordParamData(Network.DceRpc.Pnio.PnioObjectIndex.SubslotPDPortFODataCheck);
                dtmSubModule.DeleteRecordParamData(Network.DceRpc.Pnio.PnioObjectIndex.SubslotPDPortFODataAdjust);
            }
        }
    }
}
