/*
 * Callback taking a parent XElement and a created XElement.
 */
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files
{
    public delegate void AddXElementAction(XElement parent, XElement createdElement);
}
