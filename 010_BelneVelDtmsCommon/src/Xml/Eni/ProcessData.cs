/*
 * Reads and writes a ProcessData element made of repeated Send and Recv entries, up to sixteen
 * single slots Sm0 through Sm15, and repeated RxPdo and TxPdo entries. ReadXml gives each child to
 * a new object of the matching type and then appends that object to a list or stores it in its
 * slot. WriteXml writes the list entries and the non-null slots back out. Input may come in any
 * order, but output always uses one fixed order.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

namespace BelneVel.Dtms.Common.Xml.Eni {
public class ProcessData : IXmlSerializable, IXmlWritable, IXmlReadable {
    public List<Send> Sends { get; set; }
    public List<Recv> Recvs { get; set; }
    public Sm0 Sm0 { get; set; }
    public Sm1 Sm1 { get; set; }
    public Sm2 Sm2 { get; set; }
    public Sm3 Sm3 { get; set; }
    public Sm4 Sm4 { get; set; }
    public Sm5 Sm5 { get; set; }
    public Sm6 Sm6 { get; set; }
    public Sm7 Sm7 { get; set; }
    public Sm8 Sm8 { get; set; }
    public Sm9 Sm9 { get; set; }
    public Sm10 Sm10 { get; set; }
    public Sm11 Sm11 { get; set; }
    public Sm12 Sm12 { get; set; }
    public Sm13 Sm13 { get; set; }
    public Sm14 Sm14 { get; set; }
    public Sm15 Sm15 { get; set; }
    public List<RxPdo> RxPdos { get; set; }
    public List<TxPdo> TxPdos { get; set; }

    public XmlSchema GetSchema() { return null; }
    public void ReadXml(XmlReader reader) {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "ProcessData");
      // Taken before the attribute loop moves the reader off the element; an empty <ProcessData/>
      // skips the child loop entirely.
      var isEmpty = reader.IsEmptyElement;
      // The four lists are replaced on each read, so they are empty, not null, after
      // <ProcessData/>. The Sm slots are not reset and keep any object set before the call.
      Sends = new List<Send>();
      Recvs = new List<Recv>();
      RxPdos = new List<RxPdo>();
      TxPdos = new List<TxPdo>();
      for (int i = reader.AttributeCount - 1; i >= 0; i--) {
        reader.MoveToAttribute(i);
        var name = string.Intern(reader.Name);
        if (name != "xmlns" && name != "xsi:schemaLocation" && name != "xsi:noNamespaceSchemaLocation" && reader.Prefix != "xmlns") SerializerHelper.UnexpectedAttribute(reader);
      }
      if (!isEmpty) while (reader.Read()) {
        switch (reader.NodeType) {
          case XmlNodeType.EndElement: return;
          case XmlNodeType.Element:
            // Every branch ends with the child fully consumed, so the loop's next Read lands on
            // the next sibling or on </ProcessData>.
            switch (reader.LocalName) {
              case "Send": {
                var tmp = new Send();
                tmp.ReadXml(reader);
                Sends.Add(tmp);
                break;
              }
              case "Recv": {
                var tmp = new Recv();
                tmp.ReadXml(reader);
                Recvs.Add(tmp);
                break;
              }
              // Each Sm slot holds at most one object; a second Sm0 element replaces the first
              // rather than adding to it.
              case "Sm0": Sm0 = new Sm0(); Sm0.ReadXml(reader); break;
              case "Sm1": Sm1 = new Sm1(); Sm1.ReadXml(reader); break;
              case "Sm2": Sm2 = new Sm2(); Sm2.ReadXml(reader); break;
              case "Sm3": Sm3 = new Sm3(); Sm3.ReadXml(reader); break;
              case "Sm4": Sm4 = new Sm4(); Sm4.ReadXml(reader); break;
              case "Sm5": Sm5 = new Sm5(); Sm5.ReadXml(reader); break;
              case "Sm6": Sm6 = new Sm6(); Sm6.ReadXml(reader); break;
              case "Sm7": Sm7 = new Sm7(); Sm7.ReadXml(reader); break;
              case "Sm8": Sm8 = new Sm8(); Sm8.ReadXml(reader); break;
              case "Sm9": Sm9 = new Sm9(); Sm9.ReadXml(reader); break;
              case "Sm10": Sm10 = new Sm10(); Sm10.ReadXml(reader); break;
              case "Sm11": Sm11 = new Sm11(); Sm11.ReadXml(reader); break;
              case "Sm12": Sm12 = new Sm12(); Sm12.ReadXml(reader); break;
              case "Sm13": Sm13 = new Sm13(); Sm13.ReadXml(reader); break;
              case "Sm14": Sm14 = new Sm14(); Sm14.ReadXml(reader); break;
              case "Sm15": Sm15 = new Sm15(); Sm15.ReadXml(reader); break;
              case "RxPdo": {
                var tmp = new RxPdo();
                tmp.ReadXml(reader);
                RxPdos.Add(tmp);
                break;
              }
              case "TxPdo": {
                var tmp = new TxPdo();
                tmp.ReadXml(reader);
                TxPdos.Add(tmp);
                break;
              }
              // Any element name outside the cases above is passed to
              // SerializerHelper.UnexpectedElement.
              default: SerializerHelper.UnexpectedElement(reader); break;
            }
            break;
          case XmlNodeType.Whitespace: break;
          case XmlNodeType.Comment: break;
          default: SerializerHelper.UnexpectedNodeType(reader); break;
        }
      }
    }
    public void WriteXml(XmlWriter writer) {
      writer.WriteStartElement("ProcessData");
      // The lists are enumerated without a null check, so they must be assigned before writing, as
      // ReadXml does.
      foreach (var tmp in Sends) tmp.WriteXml(writer);
      foreach (var tmp in Recvs) tmp.WriteXml(writer);
      if (Sm0 != null) Sm0.WriteXml(writer);
      if (Sm1 != null) Sm1.WriteXml(writer);
      if (Sm2 != null) Sm2.WriteXml(writer);
      if (Sm3 != null) Sm3.WriteXml(writer);
      if (Sm4 != null) Sm4.WriteXml(writer);
      if (Sm5 != null) Sm5.WriteXml(writer);
      if (Sm6 != null) Sm6.WriteXml(writer);
      if (Sm7 != null) Sm7.WriteXml(writer);
      if (Sm8 != null) Sm8.WriteXml(writer);
      if (Sm9 != null) Sm9.WriteXml(writer);
      if (Sm10 != null) Sm10.WriteXml(writer);
      if (Sm11 != null) Sm11.WriteXml(writer);
      if (Sm12 != null) Sm12.WriteXml(writer);
      if (Sm13 != null) Sm13.WriteXml(writer);
      if (Sm14 != null) Sm14.WriteXml(writer);
      if (Sm15 != null) Sm15.WriteXml(writer);
      // TxPdos are written before RxPdos. ReadXml matches children by name, so it reads them back
      // in either order.
      foreach (var tmp in TxPdos) tmp.WriteXml(writer);
      foreach (var tmp in RxPdos) tmp.WriteXml(writer);
      writer.WriteEndElement();
    }
  }
}
