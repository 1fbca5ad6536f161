using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Holds the seven y values of a torque characteristic line. They pair by index with the x
	/// values in XAxisElement: y3 = 40 with x3 = 1500 gives the third point (1500, 40).
	/// </summary>
	public class YAxisElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<double> y1;
        private readonly XAttributeTypedValueReference<double> y2;
        private readonly XAttributeTypedValueReference<double> y3;
        private readonly XAttributeTypedValueReference<double> y4;
        private readonly XAttributeTypedValueReference<double> y5;
        private readonly XAttributeTypedValueReference<double> y6;
        private readonly XAttributeTypedValueReference<double> y7;

		#region Constructors

		/// <summary>
		/// Creates a new YAxisElement
		/// </summary>
		public YAxisElement() : this(MotionModesDocument.DefaultNamespace + "y-Axis")
		{
		}

		/// <summary>
		/// Creates a new YAxisElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public YAxisElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new YAxisElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public YAxisElement(XElement element) : base(element)
		{
			// The attribute names are lowercase ("y1", not "Y1") and XML names are case-sensitive,
			// so the properties Y1 to Y7 map to these exact lowercase names. Each point is its own
			// attribute, so a line has exactly seven slots with no list form. Adding an eighth
			// point means adding a field, an attribute binding and a property.
			this.y1 = new XAttributeTypedValueReference<double>(this.Element, "y1");
			this.y2 = new XAttributeTypedValueReference<double>(this.Element, "y2");
			this.y3 = new XAttributeTypedValueReference<double>(this.Element, "y3");
			this.y4 = new XAttributeTypedValueReference<double>(this.Element, "y4");
			this.y5 = new XAttributeTypedValueReference<double>(this.Element, "y5");
			this.y6 = new XAttributeTypedValueReference<double>(this.Element, "y6");
			this.y7 = new XAttributeTypedValueReference<double>(this.Element, "y7");
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Y1
		{
			get
			{
				return this.y1.Value;
			}

			set
			{
				this.y1.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Y2
		{
			get
			{
				return this.y2.Value;
			}

			set
			{
				this.y2.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Y3
		{
			get
			{
				return this.y3.Value;
			}

			set
			{
				this.y3.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Y4
		{
			get
			{
				return this.y4.Value;
			}

			set
			{
				this.y4.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Y5
		{
			get
			{
				return this.y5.Value;
			}

			set
			{
				this.y5.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Y6
		{
			get
			{
				return this.y6.Value;
			}

			set
			{
				this.y6.Value = value;
			}
		}

		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? Y7
		{
			get
			{
				return this.y7.Value;
			}

			set
			{
				this.y7.Value = value;
			}
		}
		#endregion

		#region Create methods
		#endregion
	}
}
