using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Holds the seven x values of a torque characteristic line. The y values sit in YAxisElement
	/// under the same index, and the two pair up by index: x3 = 1500 with y3 = 40 gives the third
	/// point (1500, 40).
	/// </summary>
	public class XAxisElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<double> x1;
        private readonly XAttributeTypedValueReference<double> x2;
        private readonly XAttributeTypedValueReference<double> x3;
        private readonly XAttributeTypedValueReference<double> x4;
        private readonly XAttributeTypedValueReference<double> x5;
        private readonly XAttributeTypedValueReference<double> x6;
        private readonly XAttributeTypedValueReference<double> x7;

		#region Constructors

		/// <summary>
		/// Creates a new XAxisElement
		/// </summary>
		public XAxisElement() : this(MotionModesDocument.DefaultNamespace + "x-Axis")
		{
		}

		/// <summary>
		/// Creates a new XAxisElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public XAxisElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new XAxisElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public XAxisElement(XElement element) : base(element)
		{
			// The attribute names are lowercase ("x1", not "X1") and XML names are case-sensitive,
			// so the properties X1 to X7 map to these exact lowercase names. Each point is its own
			// attribute, so a line has exactly seven slots with no list form. Adding an eighth
			// point means adding a field, an attribute binding and a property.
			this.x1 = new XAttributeTypedValueReference<double>(this.Element, "x1");
			this.x2 = new XAttributeTypedValueReference<double>(this.Element, "x2");
			this.x3 = new XAttributeTypedValueReference<double>(this.Element, "x3");
			this.x4 = new XAttributeTypedValueReference<double>(this.Element, "x4");
			this.x5 = new XAttributeTypedValueReference<double>(this.Element, "x5");
			this.x6 = new XAttributeTypedValueReference<double>(this.Element, "x6");
			this.x7 = new XAttributeTypedValueReference<double>(this.Element, "x7");
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? X1
		{
			get
			{
				return this.x1.Value;
			}

			set
			{
				this.x1.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? X2
		{
			get
			{
				return this.x2.Value;
			}

			set
			{
				this.x2.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? X3
		{
			get
			{
				return this.x3.Value;
			}

			set
			{
				this.x3.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? X4
		{
			get
			{
				return this.x4.Value;
			}

			set
			{
				this.x4.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? X5
		{
			get
			{
				return this.x5.Value;
			}

			set
			{
				this.x5.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? X6
		{
			get
			{
				return this.x6.Value;
			}

			set
			{
				this.x6.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? X7
		{
			get
			{
				return this.x7.Value;
			}

			set
			{
				this.x7.Value = value;
			}
		}
		#endregion

		#region Create methods
		#endregion
	}
}
