/*
 * Wraps a Parameter element so that its CtrlGainTabPath attribute can be read and written as a
 * string through Value. The parameterless and name-taking constructors create a new element and
 * chain to the element-taking one.
 */
using Landalia.MachineConfig.Tools;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.JntPositionCtrl
{
	public class CtrlGainTabParameterElement : ParameterElement
	{
		private readonly XAttributeValueReference path;

		public string Value
		{
			get
			{
				return path.Value;
			}
			set
			{
				path.Value = value;
			}
		}

		public CtrlGainTabParameterElement()
			: this(JntPositionCtrlDocument.DefaultNamespace + "Parameter")
		{
		}

		public CtrlGainTabParameterElement(XName name)
			: this(new XElement(name))
		{
		}

		public CtrlGainTabParameterElement(XElement element)
			: base(element)
		{
			// The attribute name combines the base Namespace with CtrlGainTabPath, so both follow
			// the wrapped element's setup.
			path = new XAttributeValueReference(base.Element, base.Namespace + "CtrlGainTabPath");
		}
	}
}
