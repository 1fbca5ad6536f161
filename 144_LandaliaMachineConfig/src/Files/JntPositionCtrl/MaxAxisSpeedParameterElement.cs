/*
 * Wraps a Parameter element so that its maxAxSpeed attribute can be read and written as a string
 * through Value. The parameterless and name-taking constructors create a new element and chain to
 * the element-taking one.
 */
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.JntPositionCtrl
{
	public class MaxAxisSpeedParameterElement : ParameterElement
	{
		private readonly XAttributeValueReference maxSpeed;

		public string Value
		{
			get
			{
				return maxSpeed.Value;
			}
			set
			{
				maxSpeed.Value = value;
			}
		}

		public MaxAxisSpeedParameterElement()
			: this(JntPositionCtrlDocument.DefaultNamespace + "Parameter")
		{
		}

		public MaxAxisSpeedParameterElement(XName name)
			: this(new XElement(name))
		{
		}

		public MaxAxisSpeedParameterElement(XElement element)
			: base(element)
		{
			// The attribute name combines the base Namespace with maxAxSpeed, so both follow the
			// wrapped element's setup.
			maxSpeed = new XAttributeValueReference(base.Element, base.Namespace + "maxAxSpeed");
		}
	}
}
