using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.CodeDom.Compiler;

#pragma warning disable 1591

namespace BelneVel.Dtms.Common.Xml.DTMSystemTagListSchema {
    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class DtmSystemTag : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public string systemTag {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmSystemTag", @"x-schema:DTMSystemTagListSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            int attributeCount = reader.AttributeCount;
            for (int ii = attributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns": break;
                    case @"fdt:nodeId": this.fdt_nodeId = string.Intern(reader.Value); break;
                    case @"systemTag": this.systemTag = string.Intern(reader.Value); break;
                    default: {
                        if (!(reader.Prefix == "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;

                    }
                }
            }
            SerializerHelper.ExpectAttribute(this.systemTag == null, "systemTag");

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
            writer.WriteStartElement("DtmSystemTag", @"x-schema:DTMSystemTagListSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("systemTag", null, this.systemTag);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class DtmPrimaryParentSystemTag : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public string systemTag {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmPrimaryParentSystemTag", @"x-schema:DTMSystemTagListSchema.xml");
            bool isEmptyElement = reader.IsEmptyElement;
            int attributeCount = reader.AttributeCount;
            for (int ii = attributeCount - 1; ii >= 0; ii--) {
                reader.MoveToAttribute(ii);
                switch (string.Intern(reader.Name)) {
                    case @"xmlns": break;
                    case @"fdt:nodeId": this.fdt_nodeId = string.Intern(reader.Value); break;
                    case @"systemTag": this.systemTag = string.Intern(reader.Value); break;
                    default: {
                        if (!(reader.Prefix == "xmlns")) {
                            SerializerHelper.UnexpectedAttribute(reader);
                        }
                        break;

                    }
                }
            }
            SerializerHelper.ExpectAttribute(this.systemTag == null, "systemTag");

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
            writer.WriteStartElement("DtmPrimaryParentSystemTag", @"x-schema:DTMSystemTagListSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            writer.WriteAttributeString("systemTag", null, this.systemTag);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class DtmSystemTagList : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public DtmSystemTag[] DtmSystemTag {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmSystemTagList", @"x-schema:DTMSystemTagListSchema.xml");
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
            var DtmSystemTagList = new List<DtmSystemTag>();

            if (!isEmptyElement) {
                while (reader.Read()) {
                    if (reader.NodeType == XmlNodeType.EndElement) {
                        break;
                    }
                    switch (reader.NodeType) {
                        case XmlNodeType.Element: {
                                switch (reader.LocalName) {
                                    case @"DtmSystemTag": {
                                            SerializerHelper.ReadNew(DtmSystemTagList, reader);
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
            this.DtmSystemTag = DtmSystemTagList.ToArray();

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmSystemTagList", @"x-schema:DTMSystemTagListSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            SerializerHelper.WriteXml(this.DtmSystemTag, writer, null, null);
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class DtmParentList : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public DtmPrimaryParentSystemTag DtmPrimaryParentSystemTag {
            get;
            set;
        }

        public DtmSystemTagList DtmSystemTagList {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmParentList", @"x-schema:DTMSystemTagListSchema.xml");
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
                                    case @"DtmPrimaryParentSystemTag": {
                                            this.DtmPrimaryParentSystemTag = new DtmPrimaryParentSystemTag();
                                            this.DtmPrimaryParentSystemTag.ReadXml(reader);
                                            break;
                                        }
                                    case @"DtmSystemTagList": {
                                            this.DtmSystemTagList = new DtmSystemTagList();
                                            this.DtmSystemTagList.ReadXml(reader);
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

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmParentList", @"x-schema:DTMSystemTagListSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.DtmPrimaryParentSystemTag != null) {
                this.DtmPrimaryParentSystemTag.WriteXml(writer);
            }
            if (this.DtmSystemTagList != null) {
                this.DtmSystemTagList.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("DomGenerator", "1.0.0.0"), Serializable]
    public class DtmChildList : System.Xml.Serialization.IXmlSerializable, IXmlWritable, IXmlReadable {

        public string fdt_nodeId {
            get;
            set;
        }

        public DtmSystemTagList DtmSystemTagList {
            get;
            set;
        }

        public System.Xml.Schema.XmlSchema GetSchema() {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader) {
            SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DtmChildList", @"x-schema:DTMSystemTagListSchema.xml");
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
                                    case @"DtmSystemTagList": {
                                            this.DtmSystemTagList = new DtmSystemTagList();
                                            this.DtmSystemTagList.ReadXml(reader);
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

        }

        public void WriteXml(System.Xml.XmlWriter writer) {
            writer.WriteStartElement("DtmChildList", @"x-schema:DTMSystemTagListSchema.xml");
            if (this.fdt_nodeId != null) {
                writer.WriteAttributeString("nodeId", @"x-schema:FDTDataTypesSchema.xml", this.fdt_nodeId);
            }
            if (this.DtmSystemTagList != null) {
                this.DtmSystemTagList.WriteXml(writer);
            }
            writer.WriteEndElement();
        }
    }

}

#pragma warning restore 1591
