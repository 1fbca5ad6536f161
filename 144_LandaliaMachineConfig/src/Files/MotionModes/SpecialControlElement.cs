using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps a SpecialControl element that carries one boolean attribute, ActivationT1.
	/// </summary>
	public class SpecialControlElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<bool> activationT1;

		#region Constructors

		/// <summary>
		/// Creates a new SpecialControlElement
		/// </summary>
		public SpecialControlElement() : this(MotionModesDocument.DefaultNamespace + "SpecialControl")
		{
		}

		/// <summary>
		/// Creates a new SpecialControlElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public SpecialControlElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new SpecialControlElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public SpecialControlElement(XElement element) : base(element)
		{
			// The property is nullable even though the attribute is marked required, so callers
			// should expect null.
			this.activationT1 = new XAttributeTypedValueReference<bool>(this.Element, "ActivationT1");
		}

		///	<summary>
		/// ActivationT1
		///	</summary>
		///	<value type="System.Boolean">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public bool? ActivationT1
		{
			get
			{
				return this.activationT1.Value;
			}

			set
			{
				this.activationT1.Value = value;
			}
		}
		#endregion

		#region Create methods
		#endregion
	}
}
