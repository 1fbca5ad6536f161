using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Holds the Min and Max bounds for stiffness adaption at small loads, both documented in
	/// NM/deg.
	/// </summary>
	public class StiffnessLowLoadElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<double> max;
        private readonly XAttributeTypedValueReference<double> min;

		#region Constructors

		/// <summary>
		/// Creates a new StiffnessLowLoadElement
		/// </summary>
		public StiffnessLowLoadElement() : this(MotionModesDocument.DefaultNamespace + "StiffnessLowLoad")
		{
		}

		/// <summary>
		/// Creates a new StiffnessLowLoadElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public StiffnessLowLoadElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new StiffnessLowLoadElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public StiffnessLowLoadElement(XElement element) : base(element)
		{
			// This class never compares Min with Max. Callers that need Min not above Max must
			// check it themselves.
			this.max = new XAttributeTypedValueReference<double>(this.Element, "Max");
			this.min = new XAttributeTypedValueReference<double>(this.Element, "Min");
		}

		///	<summary>
		/// Upper limit for stiffness adaption on small loads in [NM/deg] on Bit 13
		///	</summary>
		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Max
		{
			get
			{
				return this.max.Value;
			}

			set
			{
				this.max.Value = value;
			}
		}

		///	<summary>
		/// Lower limit for stiffness adaption on small loads in [NM/deg] on Bit 13
		///	</summary>
		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Min
		{
			get
			{
				return this.min.Value;
			}

			set
			{
				this.min.Value = value;
			}
		}
		#endregion

		#region Create methods
		#endregion
	}
}
