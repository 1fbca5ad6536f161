/*
 * Wraps a Mastering XML element with ChannelName and Type string attributes. It can wrap an
 * existing element, start empty, or be created with both values set.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  public class Mastering
  {
    private readonly XElement element;

    public Mastering() => this.element = new XElement((XName) "Mastering");

    public Mastering(XElement element) => this.element = element;

    /// <summary>
    /// Builds the element before the setters run, since both setters write straight into it.
    /// </summary>
    public Mastering(string channelName, string type)
    {
      this.element = new XElement((XName) "Mastering");
      this.ChannelName = channelName;
      this.Type = type;
    }

    public string ChannelName
    {
      get => this.element.GetAttributeValue((XName) "ChannelName");
      set => this.element.SetAttributeValue((XName) "ChannelName", value);
    }

    public string Type
    {
      get => this.element.GetAttributeValue((XName) "Type");
      set => this.element.SetAttributeValue((XName) "Type", value);
    }

    public XElement ToXElement() => this.element;
  }
}
