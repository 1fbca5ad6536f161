using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications
{
  /// <summary>
  /// The ProcessData element, holding one Segment child per entry and written in list order. It is
  /// write-only.
  /// </summary>
  public class ProcessData : IXmlSerializable
  {
    public ProcessData(List<Segment> segments)
    {
      Segments = segments;
    }

    public List<Segment> Segments { get; set; }

    #region Implementation of IXmlSerializable

    /// <summary>
    /// This method is reserved and should not be used.
    /// </summary>
    public XmlSchema GetSchema()
    {
      return null;
    }

    /// <summary>
    /// This method is not supported
    /// </summary>
    /// <param name="reader">not supported</param>
    /// <exception cref="NotSupportedException">thrown everytime.</exception>
    public void ReadXml(XmlReader reader)
    {
      throw new System.NotSupportedException();
    }

    public void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement("ProcessData");
      // Segments must not be null when writing. AApplication leaves them sorted by ascending
      // SegmentId.
      foreach (var segment in Segments)
      {
        segment.WriteXml(writer);
      }
      writer.WriteEndElement();
    }
    #endregion
  }
}
