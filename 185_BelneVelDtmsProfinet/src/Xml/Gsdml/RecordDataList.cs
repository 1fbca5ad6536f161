/*
 * Reads a RecordDataList element. Every ParameterRecordDataItem child goes into
 * ParameterRecordItems in document order, and the F_ParameterRecordDataItem child goes into
 * FParameterRecordItem. Each child parses itself through its own ReadXml. The list accepts no
 * attributes other than namespace declarations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  /// <summary>
  /// Represents the gsdml element /ProfileHeader/ProfileBody/ApplicationProcess/DeviceFunction/Parameter/RecordDataList
  /// </summary>
  ///
  public class RecordDataList : IRecordDataList, IXmlReadable
  {
    #region Generated

    #region IXmlReadable Members

    public void ReadXml(XmlReader reader)
    {
      SerializerHelper.Expect(reader, XmlNodeType.Element, "RecordDataList", "http://www.profibus.com/GSDML/2003/11/DeviceProfile");
      bool isEmptyElement = reader.IsEmptyElement;

      // Read attributes
      int attrCount = reader.AttributeCount;
      for (int i = attrCount - 1; i >= 0; i--)
      {
        reader.MoveToAttribute(i);
        if (reader.Name == "xmlns" || reader.Prefix == "xmlns")
        {
          continue;
        }

        SerializerHelper.UnexpectedAttribute(reader);
      }

      // Items are collected here and turned into an array after the loop, so ParameterRecordItems
      // is an empty array, not null, when the element is empty or has no such children.
      var parameterRecordItems = new List<ParameterRecordDataItem>();

      // Read elements
      if (!isEmptyElement)
        while (reader.Read())
        {
          switch (reader.NodeType)
          {
          case XmlNodeType.EndElement:
            goto BreakOuterLoop;
          case XmlNodeType.Element:
            switch (reader.LocalName)
            {
            case "ParameterRecordDataItem":
              var dataItem_t = new ParameterRecordDataItem();
              // This loop treats the next EndElement it meets as RecordDataList's own closing tag,
              // so the child's ReadXml must consume the child's whole content.
              dataItem_t.ReadXml(reader);
              parameterRecordItems.Add(dataItem_t);
              break;
            case "F_ParameterRecordDataItem":
              // Each F_ParameterRecordDataItem replaces the one before it, so when there are
              // duplicates only the last is kept.
              this.FParameterRecordItem = new F_ParameterRecordDataItem();
              this.FParameterRecordItem.ReadXml(reader);
              break;
            default:
              SerializerHelper.UnexpectedElement(reader);
              break;
            }

            break;
          // Comments and whitespace fall through to continue, which goes straight to the next
          // Read.
          case XmlNodeType.Comment:      
          case XmlNodeType.Whitespace:
            continue;
          default:
            SerializerHelper.UnexpectedNodeType(reader);
            break;
          }
        }

    // Reached by the goto, by skipping the loop for an empty element, or when Read returns false
    // at the end of input.
    BreakOuterLoop:

      this.ParameterRecordItems = parameterRecordItems.ToArray();
    }
    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets <see cref="BelneVel.Dtms.Profinet.Xml.Gsdml.F_ParameterRecordDataItem"/> FParameterRecordItem
    /// </summary>
    public F_ParameterRecordDataItem FParameterRecordItem { get; set; }

    /// <summary>
    /// A list of scalar parameter records. These records contain information about the configuration data sets available for this device.
    /// </summary>
    public IParameterRecordDataItem[] ParameterRecordItems { get; set; }


    #endregion

  }
}
