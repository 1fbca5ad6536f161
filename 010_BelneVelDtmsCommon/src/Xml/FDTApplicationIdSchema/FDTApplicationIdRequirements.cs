using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.CodeDom.Compiler;

#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.FDTApplicationIdSchema {
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class ApplicationId : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public applicationId applicationId {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ApplicationId", @"x-schema:FDTApplicationIdSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            bool applicationIdSet = false;
            int attributeCount = reader.AttributeCount;
            for (int ii = attributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns": break;
                    case @"fdt:nodeId": this.fdt_nodeId = string.Intern(reader.Value); break;
                    case @"applicationId":
                        this.applicationId = EnumerationHelper.ParseapplicationId(string.Intern(reader.Value));
                        applicationIdSet = true;
                        break;
                    default: {
                        if (!(reader.Prefix == "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;

                    }
                }
            }
            SerializerHelper.ExpectAttribute(!applicationIdSet, "applicationId");

            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    default: SerializerHelper.UnexpectedElement(reader); break;
                                }
                                break;
                            }
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("ApplicationId", @"x-schema:FDTApplicationIdSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("applicationId", null, EnumerationHelper.ToString(this.applicationId));
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class FDTApplicationIds : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public ApplicationId[] ApplicationId {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDTApplicationIds", @"x-schema:FDTApplicationIdSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            int attributeCount = reader.AttributeCount;
            for (int ii = attributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns": break;
                    case @"fdt:nodeId": this.fdt_nodeId = string.Intern(reader.Value); break;
                    default: {
                        if (!(reader.Prefix == "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;

                    }
                }
            }
            var ApplicationIdList = new List<ApplicationId>();

            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"ApplicationId": {
                                            SerializerHelper.ReadNew(ApplicationIdList, reader);
                                            break;
                                        }
                                    default: SerializerHelper.UnexpectedElement(reader); break;
                                }
                                break;
                            }
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            this.ApplicationId = ApplicationIdList.ToArray();

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDTApplicationIds", @"x-schema:FDTApplicationIdSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.ApplicationId, writer, null, null);
            writer.WriteEndElement();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class FDTApplicationIdRoot : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public FDTApplicationIds FDTApplicationIds {
            get;
            set;
        }

        public static FDTApplicationIdRoot Parse(string value) {
            return SerializerHelper.Parse<FDTApplicationIdRoot>(value);
        }

        public static FDTApplicationIdRoot Load(string filename) {
            return SerializerHelper.LoadFromFile<FDTApplicationIdRoot>(filename);
        }

        public void Save(string filename) {
            SerializerHelper.WriteToFile(this,filename);
        }

        public override string ToString() {
            return SerializerHelper.ToString((System.Xml.Serialization.IXmlSerializable)this);
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "FDT", @"x-schema:FDTApplicationIdSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            int attributeCount = reader.AttributeCount;
            for (int ii = attributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns": break;
                    case @"fdt:nodeId": this.fdt_nodeId = string.Intern(reader.Value); break;
                    default: {
                        if (!(reader.Prefix == "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;

                    }
                }
            }

            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"FDTApplicationIds": {
                                            this.FDTApplicationIds = new FDTApplicationIds();
                                            this.FDTApplicationIds.ReadXml(reader);
                                            break;
                                        }
                                    default: SerializerHelper.UnexpectedElement(reader); break;
                                }
                                break;
                            }
                        case XmlNodeType.Comment: break;
                        case XmlNodeType.Whitespace: break;
                        default: SerializerHelper.UnexpectedNodeType(reader); break;
                    }
                }
            }
            SerializerHelper.ExpectElement(this.FDTApplicationIds == null, "FDTApplicationIds");

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("FDT", @"x-schema:FDTApplicationIdSchema.xml");
            writer.WriteAttributeString("xmlns", "dt", null, "urn:schemas-microsoft-com:datatypes");
            writer.WriteAttributeString("xmlns", "fdt", null, "x-schema:FDTDataTypesSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.FDTApplicationIds != null) {
                this.FDTApplicationIds.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }
    
    
    internal static class EnumerationHelper {
        internal static applicationId ParseapplicationId(string value) {
            switch (value) {
                case "fdtAdjustSetValue": return applicationId.fdtAdjustSetValue;
                case "fdtAssetManagement": return applicationId.fdtAssetManagement;
                case "fdtAuditTrail": return applicationId.fdtAuditTrail;
                case "fdtConfiguration": return applicationId.fdtConfiguration;
                case "fdtDiagnosis": return applicationId.fdtDiagnosis;
                case "fdtForce": return applicationId.fdtForce;
                case "fdtManagement": return applicationId.fdtManagement;
                case "fdtObserve": return applicationId.fdtObserve;
                case "fdtOfflineCompare": return applicationId.fdtOfflineCompare;
                case "fdtOfflineParameterize": return applicationId.fdtOfflineParameterize;
                case "fdtOnlineCompare": return applicationId.fdtOnlineCompare;
                case "fdtOnlineParameterize": return applicationId.fdtOnlineParameterize;
                case "fdtIdentify": return applicationId.fdtIdentify;
                case "fdtCalibration": return applicationId.fdtCalibration;
                case "fdtMainOperation": return applicationId.fdtMainOperation;
                case "fdtNetworkManagement": return applicationId.fdtNetworkManagement;
                default: throw new System.InvalidOperationException(value + " is invalid for applicationId");
            }
        }
        
        internal static string ToString(this applicationId value) {
            switch (value) {
                case applicationId.fdtAdjustSetValue: return "fdtAdjustSetValue";
                case applicationId.fdtAssetManagement: return "fdtAssetManagement";
                case applicationId.fdtAuditTrail: return "fdtAuditTrail";
                case applicationId.fdtConfiguration: return "fdtConfiguration";
                case applicationId.fdtDiagnosis: return "fdtDiagnosis";
                case applicationId.fdtForce: return "fdtForce";
                case applicationId.fdtManagement: return "fdtManagement";
                case applicationId.fdtObserve: return "fdtObserve";
                case applicationId.fdtOfflineCompare: return "fdtOfflineCompare";
                case applicationId.fdtOfflineParameterize: return "fdtOfflineParameterize";
                case applicationId.fdtOnlineCompare: return "fdtOnlineCompare";
                case applicationId.fdtOnlineParameterize: return "fdtOnlineParameterize";
                case applicationId.fdtIdentify: return "fdtIdentify";
                case applicationId.fdtCalibration: return "fdtCalibration";
                case applicationId.fdtMainOperation: return "fdtMainOperation";
                case applicationId.fdtNetworkManagement: return "fdtNetworkManagement";
                default: throw new System.InvalidOperationException(value.ToString() + " is invalid fo applicationId");
            }
        }
    }
}

#pragma warning restore 1591
