/*
 * Builds an application relation from a schema AR and parameter arrays supplied by the caller, and
 * writes it as an AR element. The constructor fixes the block version and UUID, derives the
 * relation type and alarm record from the AR, and wraps the startup mode in
 * ApplicationRelationProperties. WriteXml then emits the attributes, the UUID, the properties and
 * the parameter arrays in a fixed order. The parameterless constructor leaves all references null,
 * so ApplicationRelationProperties must be assigned before WriteXml is called.
 */
using System;
using System.Xml;

using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public class ApplicationRelation : IApplicationRelation
    {
        public ApplicationRelation()
        {
        }

        /// <summary>
        /// The applicationRelation argument is dereferenced and must not be null; the arrays are
        /// stored as the same references the caller passed.
        /// </summary>
        public ApplicationRelation(AR applicationRelation, ushort applicationRelationId, bool multipleWriteSupported, uint fastStartupTimeout, startupMode startupMode,
                                   IDeviceParameter[] deviceParameters, ModuleParameter[] moduleParameters, SubmoduleParameter[] submoduleParameters,
                                   ApplicationRelationParameter[] applicationRelationParameters, ControllerRecord[] controllerRecords)
        {
            this.BlVers = 0x0100;
            // arType 1 becomes IoDevice; every other value, including 0, becomes IoController.
            this.Type = applicationRelation.arType == 1 ? DeviceType.IoDevice : DeviceType.IoController;
            this.ArUid = applicationRelationId;
            this.MulWrt = multipleWriteSupported;
            this.FastStartupTimeOut = fastStartupTimeout;
            // The UUID is always the empty GUID here; it is written later as the ARUUID element.
            this.ArUuid = Guid.Empty;

            this.ApplicationRelationProperties = new ApplicationRelationProperties(startupMode);

            this.DeviceParameters = deviceParameters;
            this.ModuleParameters = moduleParameters;
            this.SubmoduleParameters = submoduleParameters;
            // There is always exactly one alarm record, built from the AR's AlarmCR; a null
            // AlarmCR gives the defaults from AlarmParameterRecord.
            this.AlarmParameterRecords = new[] { new AlarmParameterRecord(applicationRelation.AlarmCR) };
            this.ApplicationRelationParameters = applicationRelationParameters;
            this.ControllerRecords = controllerRecords;
        }

        public AlarmParameterRecord[] AlarmParameterRecords { get; set; }

        public ApplicationRelationParameter[] ApplicationRelationParameters { get; set; }

        public IApplicationRelationProperties ApplicationRelationProperties { get; set; }

        public ushort ArUid { get; set; }

        public Guid ArUuid { get; set; }

        public ushort BlVers { get; set; }

        public ControllerRecord[] ControllerRecords { get; set; }

        public IDeviceParameter[] DeviceParameters { get; set; }

        public uint FastStartupTimeOut { get; set; }

        public bool MulWrt { get; set; }

        public SubmoduleParameter[] SubmoduleParameters { get; set; }

        public DeviceType Type { get; set; }

        public ModuleParameter[] ModuleParameters { get; set; }

        /// <summary>
        /// Writes the specified XML structure.
        /// </summary>
        /// <param name="writer">XmlWriter.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(@"AR");

            SerializerHelper.WriteAttribute(writer, @"BlVers", this.BlVers);
            SerializerHelper.WriteAttribute(writer, @"ARTyp", this.Type.ToXmlString());
            SerializerHelper.WriteAttribute(writer, @"ARUID", this.ArUid);
            IppnioHelper.WriteBoolAttribute(writer, @"MulWrt", this.MulWrt);
            SerializerHelper.WriteAttribute(writer, @"FSUMdTout", this.FastStartupTimeOut);

            IppnioHelper.WriteElement(writer, @"ARUUID", this.ArUuid);

            this.ApplicationRelationProperties.WriteXml(writer);

            // These four arrays go through IppnioHelper, each with a count attribute name, while
            // the two below use SerializerHelper.WriteArray without one.
            IppnioHelper.WriteArray(writer, @"CRs", this.ControllerRecords, @"CRCnt");
            IppnioHelper.WriteArray(writer, @"ModParas", this.ModuleParameters, @"ModParCnt");
            IppnioHelper.WriteArray(writer, @"SMParas", this.SubmoduleParameters, @"SMCnt");
            IppnioHelper.WriteArray(writer, @"AlCRParas", this.AlarmParameterRecords, @"AlCRCnt");

            SerializerHelper.WriteArray(writer, @"DevParas", this.DeviceParameters);
            SerializerHelper.WriteArray(writer, @"ARParas", this.ApplicationRelationParameters);

            writer.WriteEndElement();
        }
    }
}
