/*
 * Read-only wrapper that exposes the Name attribute of a given machine XML element as a string.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.AxisFile
{
  public class Machine
  {
    private readonly XElement element;

    public Machine(XElement element) => this.element = element;

    public string Name => this.element.GetAttributeValue((XName) "Name");
  }
}
