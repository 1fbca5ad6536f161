using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;

namespace BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceTypeIdentSchema {
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class ManufacturerSpecificExtension : IXmlSerializable, IXmlWritable, IXmlReadable {
    string _pnioident_manufacturerSpecificExtension;
    public string pnioident_manufacturerSpecificExtension {
      get { return _pnioident_manufacturerSpecificExtension; }
      set { _pnioident_manufacturerSpecificExtension = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ManufacturerSpecificExtension", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:manufacturerSpecificExtension":
            this.pnioident_manufacturerSpecificExtension = String.Intern(reader.Value);
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      SerializerHelper.ExpectAttribute(this.pnioident_manufacturerSpecificExtension == null, "manufacturerSpecificExtension");
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("ManufacturerSpecificExtension", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      writer.WriteAttributeString("manufacturerSpecificExtension", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_manufacturerSpecificExtension);
      writer.WriteEndElement();
    }
  }
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class IdOrder : IXmlSerializable, IXmlWritable, IXmlReadable {
    string _pnioident_orderId;
    BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] _pnioident_RegExpr;
    public string pnioident_orderId {
      get { return _pnioident_orderId; }
      set { _pnioident_orderId = value; }
    }
    public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] pnioident_RegExpr {
      get { return _pnioident_RegExpr; }
      set { _pnioident_RegExpr = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdOrder", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:orderId":
            this.pnioident_orderId = String.Intern(reader.Value);
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      SerializerHelper.ExpectAttribute(this.pnioident_orderId == null, "orderId");
      List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr> _pnioident_RegExpr = new List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>();
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                case "RegExpr":
                  SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(_pnioident_RegExpr, reader);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
      this.pnioident_RegExpr = _pnioident_RegExpr.ToArray();
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("IdOrder", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      writer.WriteAttributeString("orderId", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_orderId);
      SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(this.pnioident_RegExpr, writer, null, null);
      writer.WriteEndElement();
    }
  }
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class IdSoftwareRevision : IXmlSerializable, IXmlWritable, IXmlReadable {
    string _pnioident_softwareRevision;
    BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] _pnioident_RegExpr;
    public string pnioident_softwareRevision {
      get { return _pnioident_softwareRevision; }
      set { _pnioident_softwareRevision = value; }
    }
    public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] pnioident_RegExpr {
      get { return _pnioident_RegExpr; }
      set { _pnioident_RegExpr = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdSoftwareRevision", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:softwareRevision":
            this.pnioident_softwareRevision = String.Intern(reader.Value);
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr> _pnioident_RegExpr = new List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>();
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                case "RegExpr":
                  SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(_pnioident_RegExpr, reader);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
      this.pnioident_RegExpr = _pnioident_RegExpr.ToArray();
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("IdSoftwareRevision", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      if (this.pnioident_softwareRevision != null)
      writer.WriteAttributeString("softwareRevision", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_softwareRevision);
      SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(this.pnioident_RegExpr, writer, null, null);
      writer.WriteEndElement();
    }
  }
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class IdHardwareRevision : IXmlSerializable, IXmlWritable, IXmlReadable {
    string _pnioident_hardwareRevision;
    BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] _pnioident_RegExpr;
    public string pnioident_hardwareRevision {
      get { return _pnioident_hardwareRevision; }
      set { _pnioident_hardwareRevision = value; }
    }
    public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] pnioident_RegExpr {
      get { return _pnioident_RegExpr; }
      set { _pnioident_RegExpr = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "IdHardwareRevision", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:hardwareRevision":
            this.pnioident_hardwareRevision = String.Intern(reader.Value);
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr> _pnioident_RegExpr = new List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>();
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                case "RegExpr":
                  SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(_pnioident_RegExpr, reader);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
      this.pnioident_RegExpr = _pnioident_RegExpr.ToArray();
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("IdHardwareRevision", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      if (this.pnioident_hardwareRevision != null)
      writer.WriteAttributeString("hardwareRevision", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_hardwareRevision);
      SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(this.pnioident_RegExpr, writer, null, null);
      writer.WriteEndElement();
    }
  }
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class ProfileID : IXmlSerializable, IXmlWritable, IXmlReadable {
    ushort _pnioident_profileID;
    bool _pnioident_profileIDSpecified;
    BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] _pnioident_RegExpr;
    public ushort pnioident_profileID {
      get { return _pnioident_profileID; }
      set { _pnioident_profileID = value; }
    }
    public bool pnioident_profileIDSpecified {
      get { return _pnioident_profileIDSpecified; }
      set { _pnioident_profileIDSpecified = value; }
    }
    public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] pnioident_RegExpr {
      get { return _pnioident_RegExpr; }
      set { _pnioident_RegExpr = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProfileID", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:profileID":
            this.pnioident_profileID = UInt16.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
            this.pnioident_profileIDSpecified = true;
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr> _pnioident_RegExpr = new List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>();
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                case "RegExpr":
                  SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(_pnioident_RegExpr, reader);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
      this.pnioident_RegExpr = _pnioident_RegExpr.ToArray();
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("ProfileID", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      if (this.pnioident_profileIDSpecified)
      writer.WriteAttributeString("profileID", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_profileID.ToString(System.Globalization.CultureInfo.InvariantCulture));
      SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(this.pnioident_RegExpr, writer, null, null);
      writer.WriteEndElement();
    }
  }
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class ProfileSpecificType : IXmlSerializable, IXmlWritable, IXmlReadable {
    ushort _pnioident_profileSpecificType;
    bool _pnioident_profileSpecificTypeSpecified;
    BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] _pnioident_RegExpr;
    public ushort pnioident_profileSpecificType {
      get { return _pnioident_profileSpecificType; }
      set { _pnioident_profileSpecificType = value; }
    }
    public bool pnioident_profileSpecificTypeSpecified {
      get { return _pnioident_profileSpecificTypeSpecified; }
      set { _pnioident_profileSpecificTypeSpecified = value; }
    }
    public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr[] pnioident_RegExpr {
      get { return _pnioident_RegExpr; }
      set { _pnioident_RegExpr = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "ProfileSpecificType", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:profileSpecificType":
            this.pnioident_profileSpecificType = UInt16.Parse(String.Intern(reader.Value), System.Globalization.CultureInfo.InvariantCulture);
            this.pnioident_profileSpecificTypeSpecified = true;
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr> _pnioident_RegExpr = new List<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>();
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                case "RegExpr":
                  SerializerHelper.ReadNew<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(_pnioident_RegExpr, reader);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
      this.pnioident_RegExpr = _pnioident_RegExpr.ToArray();
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("ProfileSpecificType", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      if (this.pnioident_profileSpecificTypeSpecified)
      writer.WriteAttributeString("profileSpecificType", "x-schema:FDTProfinetIOIdentSchema.xml", this.pnioident_profileSpecificType.ToString(System.Globalization.CultureInfo.InvariantCulture));
      SerializerHelper.WriteXml<BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.RegExpr>(this.pnioident_RegExpr, writer, null, null);
      writer.WriteEndElement();
    }
  }
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class DeviceIdentification_DCP : IXmlSerializable, IXmlWritable, IXmlReadable {
    BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.idDTMSupportLevel _pnioident_idDTMSupportLevel;
    IdBusProtocol _IdBusProtocol;
    IdManufacturer _IdManufacturer;
    IdTypeID _IdTypeID;
    IdDeviceRole _IdDeviceRole;
    ManufacturerSpecificExtension _ManufacturerSpecificExtension;
    public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.idDTMSupportLevel pnioident_idDTMSupportLevel {
      get { return _pnioident_idDTMSupportLevel; }
      set { _pnioident_idDTMSupportLevel = value; }
    }
    public IdBusProtocol IdBusProtocol {
      get { return _IdBusProtocol; }
      set { _IdBusProtocol = value; }
    }
    public IdManufacturer IdManufacturer {
      get { return _IdManufacturer; }
      set { _IdManufacturer = value; }
    }
    public IdTypeID IdTypeID {
      get { return _IdTypeID; }
      set { _IdTypeID = value; }
    }
    public IdDeviceRole IdDeviceRole {
      get { return _IdDeviceRole; }
      set { _IdDeviceRole = value; }
    }
    public ManufacturerSpecificExtension ManufacturerSpecificExtension {
      get { return _ManufacturerSpecificExtension; }
      set { _ManufacturerSpecificExtension = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentification_DCP", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      bool _pnioident_idDTMSupportLevelSpecified = false;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:idDTMSupportLevel":
            this.pnioident_idDTMSupportLevel = BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(String.Intern(reader.Value));
            _pnioident_idDTMSupportLevelSpecified = true;
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      SerializerHelper.ExpectAttribute(!_pnioident_idDTMSupportLevelSpecified, "idDTMSupportLevel");
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                case "IdBusProtocol":
                  this.IdBusProtocol = new IdBusProtocol();
                  this.IdBusProtocol.ReadXml(reader);
                  break;
                case "IdManufacturer":
                  this.IdManufacturer = new IdManufacturer();
                  this.IdManufacturer.ReadXml(reader);
                  break;
                case "IdTypeID":
                  this.IdTypeID = new IdTypeID();
                  this.IdTypeID.ReadXml(reader);
                  break;
                case "IdDeviceRole":
                  this.IdDeviceRole = new IdDeviceRole();
                  this.IdDeviceRole.ReadXml(reader);
                  break;
                case "ManufacturerSpecificExtension":
                  this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                  this.ManufacturerSpecificExtension.ReadXml(reader);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
      SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
      SerializerHelper.ExpectElement(this.IdManufacturer == null, "IdManufacturer");
      SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
      SerializerHelper.ExpectElement(this.IdDeviceRole == null, "IdDeviceRole");
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("DeviceIdentification_DCP", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTProfinetIOIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ToString(this.pnioident_idDTMSupportLevel));
      if (this.IdBusProtocol != null)
      this.IdBusProtocol.WriteXml(writer);
      if (this.IdManufacturer != null)
      this.IdManufacturer.WriteXml(writer);
      if (this.IdTypeID != null)
      this.IdTypeID.WriteXml(writer);
      if (this.IdDeviceRole != null)
      this.IdDeviceRole.WriteXml(writer);
      if (this.ManufacturerSpecificExtension != null)
      this.ManufacturerSpecificExtension.WriteXml(writer);
      writer.WriteEndElement();
    }
  }
  [System.Serializable]
  [GeneratedCodeAttribute("DomGenerator", "1.0.0.0")]
  public class DeviceIdentification_IM : IXmlSerializable, IXmlWritable, IXmlReadable {
    BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.idDTMSupportLevel _pnioident_idDTMSupportLevel;
    IdBusProtocol _IdBusProtocol;
    IdManufacturer _IdManufacturer;
    IdTypeID _IdTypeID;
    IdDeviceRole _IdDeviceRole;
    ManufacturerSpecificExtension _ManufacturerSpecificExtension;
    IdOrder _IdOrder;
    IdSoftwareRevision _IdSoftwareRevision;
    IdHardwareRevision _IdHardwareRevision;
    ProfileID _ProfileID;
    ProfileSpecificType _ProfileSpecificType;
    public BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.idDTMSupportLevel pnioident_idDTMSupportLevel {
      get { return _pnioident_idDTMSupportLevel; }
      set { _pnioident_idDTMSupportLevel = value; }
    }
    public IdBusProtocol IdBusProtocol {
      get { return _IdBusProtocol; }
      set { _IdBusProtocol = value; }
    }
    public IdManufacturer IdManufacturer {
      get { return _IdManufacturer; }
      set { _IdManufacturer = value; }
    }
    public IdTypeID IdTypeID {
      get { return _IdTypeID; }
      set { _IdTypeID = value; }
    }
    public IdDeviceRole IdDeviceRole {
      get { return _IdDeviceRole; }
      set { _IdDeviceRole = value; }
    }
    public ManufacturerSpecificExtension ManufacturerSpecificExtension {
      get { return _ManufacturerSpecificExtension; }
      set { _ManufacturerSpecificExtension = value; }
    }
    public IdOrder IdOrder {
      get { return _IdOrder; }
      set { _IdOrder = value; }
    }
    public IdSoftwareRevision IdSoftwareRevision {
      get { return _IdSoftwareRevision; }
      set { _IdSoftwareRevision = value; }
    }
    public IdHardwareRevision IdHardwareRevision {
      get { return _IdHardwareRevision; }
      set { _IdHardwareRevision = value; }
    }
    public ProfileID ProfileID {
      get { return _ProfileID; }
      set { _ProfileID = value; }
    }
    public ProfileSpecificType ProfileSpecificType {
      get { return _ProfileSpecificType; }
      set { _ProfileSpecificType = value; }
    }
    public System.Xml.Schema.XmlSchema GetSchema() {
      return null;
    }
    public void ReadXml(System.Xml.XmlReader reader) {
      SerializerHelper.Expect(reader, System.Xml.XmlNodeType.Element, "DeviceIdentification_IM", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      bool isEmpty = reader.IsEmptyElement;
      bool _pnioident_idDTMSupportLevelSpecified = false;
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        switch (String.Intern(reader.Name)) {
          case "xmlns":
            break;
          case "pnioident:idDTMSupportLevel":
            this.pnioident_idDTMSupportLevel = BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ParseidDTMSupportLevel(String.Intern(reader.Value));
            _pnioident_idDTMSupportLevelSpecified = true;
            break;
          default:
            if (reader.Prefix == "xmlns") { break; }
            SerializerHelper.UnexpectedAttribute(reader);
            break;
        }
      }
      SerializerHelper.ExpectAttribute(!_pnioident_idDTMSupportLevelSpecified, "idDTMSupportLevel");
      if (!isEmpty) {
        while (reader.Read()) {
          switch (reader.NodeType) {
            case XmlNodeType.EndElement:
              goto exitLoop;
            case XmlNodeType.Element:
              switch (reader.LocalName) {
                case "IdBusProtocol":
                  this.IdBusProtocol = new IdBusProtocol();
                  this.IdBusProtocol.ReadXml(reader);
                  break;
                case "IdManufacturer":
                  this.IdManufacturer = new IdManufacturer();
                  this.IdManufacturer.ReadXml(reader);
                  break;
                case "IdTypeID":
                  this.IdTypeID = new IdTypeID();
                  this.IdTypeID.ReadXml(reader);
                  break;
                case "IdDeviceRole":
                  this.IdDeviceRole = new IdDeviceRole();
                  this.IdDeviceRole.ReadXml(reader);
                  break;
                case "ManufacturerSpecificExtension":
                  this.ManufacturerSpecificExtension = new ManufacturerSpecificExtension();
                  this.ManufacturerSpecificExtension.ReadXml(reader);
                  break;
                case "IdOrder":
                  this.IdOrder = new IdOrder();
                  this.IdOrder.ReadXml(reader);
                  break;
                case "IdSoftwareRevision":
                  this.IdSoftwareRevision = new IdSoftwareRevision();
                  this.IdSoftwareRevision.ReadXml(reader);
                  break;
                case "IdHardwareRevision":
                  this.IdHardwareRevision = new IdHardwareRevision();
                  this.IdHardwareRevision.ReadXml(reader);
                  break;
                case "ProfileID":
                  this.ProfileID = new ProfileID();
                  this.ProfileID.ReadXml(reader);
                  break;
                case "ProfileSpecificType":
                  this.ProfileSpecificType = new ProfileSpecificType();
                  this.ProfileSpecificType.ReadXml(reader);
                  break;
                default:
                  SerializerHelper.UnexpectedElement(reader);
                  break;
              }
              break;
            case XmlNodeType.Comment:
              break;
            case XmlNodeType.Whitespace:
              break;
            default:
              SerializerHelper.UnexpectedNodeType(reader);
              break;
          }
        }
        exitLoop:;
      }
      SerializerHelper.ExpectElement(this.IdBusProtocol == null, "IdBusProtocol");
      SerializerHelper.ExpectElement(this.IdManufacturer == null, "IdManufacturer");
      SerializerHelper.ExpectElement(this.IdTypeID == null, "IdTypeID");
      SerializerHelper.ExpectElement(this.IdDeviceRole == null, "IdDeviceRole");
      SerializerHelper.ExpectElement(this.IdOrder == null, "IdOrder");
      SerializerHelper.ExpectElement(this.IdSoftwareRevision == null, "IdSoftwareRevision");
      SerializerHelper.ExpectElement(this.IdHardwareRevision == null, "IdHardwareRevision");
      SerializerHelper.ExpectElement(this.ProfileID == null, "ProfileID");
      SerializerHelper.ExpectElement(this.ProfileSpecificType == null, "ProfileSpecificType");
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
      writer.WriteStartElement("DeviceIdentification_IM", "x-schema:FDTProfinetIODeviceTypeIdentSchema.xml");
      writer.WriteAttributeString("idDTMSupportLevel", "x-schema:FDTProfinetIOIdentSchema.xml", BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.EnumerationHelper.ToString(this.pnioident_idDTMSupportLevel));
      if (this.IdBusProtocol != null)
      this.IdBusProtocol.WriteXml(writer);
      if (this.IdManufacturer != null)
      this.IdManufacturer.WriteXml(writer);
      if (this.IdTypeID != null)
      this.IdTypeID.WriteXml(writer);
      if (this.IdDeviceRole != null)
      this.IdDeviceRole.WriteXml(writer);
      if (this.ManufacturerSpecificExtension != null)
      this.ManufacturerSpecificExtension.WriteXml(writer);
      if (this.IdOrder != null)
      this.IdOrder.WriteXml(writer);
      if (this.IdSoftwareRevision != null)
      this.IdSoftwareRevision.WriteXml(writer);
      if (this.IdHardwareRevision != null)
      this.IdHardwareRevision.WriteXml(writer);
      if (this.ProfileID != null)
      this.ProfileID.WriteXml(writer);
      if (this.ProfileSpecificType != null)
      this.ProfileSpecificType.WriteXml(writer);
      writer.WriteEndElement();
    }
  }
}
