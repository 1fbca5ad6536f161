/*
 * Builds the AR description for the parameter file from a schema AR object plus ready-made
 * parameter arrays, and writes it as an AR element. The constructor fixes the block version, maps
 * the AR type and wraps the alarm CR in a single record. It adds a fast-startup block only when
 * the source marks one as present. ArUuid stays Guid.Empty until UuidCalculator hashes this
 * object's own WriteXml output and stores the result, so the serialized form both feeds and
 * carries the UUID.
 */
using System;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
using BelneVel.Dtms.Profinet.Xml.Interfaces;
using BelneVel.Dtms.Profinet.Xml.Ippnio1;

namespace BelneVel.Dtms.Profinet.Xml.Ippnio2
{
    public class ApplicationRelation : IApplicationRelation
    {
        /// <summary>
        /// Leaves every reference property null. ApplicationRelationProperties and DeviceParameters
        /// must be set before WriteXml is called, because it dereferences them.
        /// </summary>
        public ApplicationRelation()            
        {
        }

        public ApplicationRelation([NotNull] AR applicationRelation, ushort applicationRelationId, bool multipleWriteSupported,
            uint fastStartupTimeout, startupMode startupMode, [NotNull]IDeviceParameter[] deviceParameters, 
            [NotNull]SubmoduleParameter[] submoduleParameters, [NotNull]ApplicationRelationParameter[] applicationRelationParameters,
            [NotNull]ControllerRecord[] controllerRecords)
        {
            BlVers = 0x0100;
            // Only arType 1 gives IoAr; any other value, e.g. 2, gives IoArCr.
            Type = applicationRelation.arType == 1 ? DeviceType.IoAr : DeviceType.IoArCr;
            ArUid = applicationRelationId;
            MulWrt = multipleWriteSupported;
            FastStartupTimeOut = fastStartupTimeout;
            // UuidCalculator.SetAruuIDs hashes this value as written, so the same AR yields a
            // repeatable UUID only if it is still empty when hashed.
            ArUuid = Guid.Empty;
            ApplicationRelationProperties = new ApplicationRelationProperties(startupMode);
            DeviceParameters = deviceParameters;
            SubmoduleParameters = submoduleParameters;            
            AlarmParameterRecords = new AlarmParameterRecord[] {new AlarmParameterRecord(applicationRelation.AlarmCR)};
            ApplicationRelationParameters = applicationRelationParameters;
            ControllerRecords = controllerRecords;

            // Without the flag the block stays null and WriteXml omits ARFSUBlock.
            if (applicationRelation.fastStartupBlockSpecified)
            {
                ApplicationRelationFastStartup = new ApplicationRelationFastStartup(applicationRelation.FastStartupBlock);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // All attributes come first because XmlWriter rejects attributes once child content
            // has been written. The child elements then follow in a fixed order, which also fixes
            // the bytes that are hashed into ArUuid.
            writer.WriteStartElement("AR");
            SerializerHelper.WriteAttribute(writer, nameof(BlVers), BlVers);
            SerializerHelper.WriteAttribute(writer, "ARTyp", Type.ToXmlString());
            SerializerHelper.WriteAttribute(writer, "ARUID", ArUid);
            IppnioHelper.WriteBoolAttribute(writer, nameof(MulWrt), MulWrt);
            SerializerHelper.WriteAttribute(writer, "FSUMdTout", FastStartupTimeOut);
            ApplicationRelationFastStartup?.WriteXml(writer);
            IppnioHelper.WriteElement(writer, "ARUUID", ArUuid);
            ApplicationRelationProperties.WriteXml(writer);
            IppnioHelper.WriteArray(writer, "CRs", ControllerRecords, "CRCnt");
            IppnioHelper.WriteArray(writer, "SMParas", SubmoduleParameters, "SMCnt");
            IppnioHelper.WriteArray(writer, "AlCRParas", AlarmParameterRecords, "AlCRCnt");
            SerializerHelper.WriteArray(writer, "DevParas", DeviceParameters.ToArray());
            SerializerHelper.WriteArray(writer, "ARParas", ApplicationRelationParameters.ToArray());
            writer.WriteEndElement();
        }

        [PublicAPI, CanBeNull]
        public ApplicationRelationFastStartup ApplicationRelationFastStartup { get; set; }
        [PublicAPI, NotNull]
        public AlarmParameterRecord[] AlarmParameterRecords { get; set; }
        [PublicAPI, NotNull]
        public ApplicationRelationParameter[] ApplicationRelationParameters { get; set; }
        [PublicAPI, NotNull]
        public IApplicationRelationProperties ApplicationRelationProperties { get; set; }
        [PublicAPI]
        public ushort ArUid { get; set; }
        [PublicAPI]
        public Guid ArUuid { get; set; }
        [PublicAPI]
        public ushort BlVers { get; set; }
        [PublicAPI, NotNull]
        public ControllerRecord[] ControllerRecords { get; set; }
        [PublicAPI, NotNull]
        public IDeviceParameter[] DeviceParameters { get; set; }
        [PublicAPI]
        public uint FastStartupTimeOut { get; set; }
        [PublicAPI]
        public bool MulWrt { get; set; }
        [PublicAPI, NotNull]
        public SubmoduleParameter[] SubmoduleParameters { get; set; }
        [PublicAPI]
        public DeviceType Type { get; set; }
    }
}
