using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps the Spring element of a Gear: four stiffness and spline attributes plus the Adaption
	/// child.
	/// </summary>
	public class SpringElement : XElementBase
    {
        private readonly XElementReference<SpringAdaptionElement> adaption;
        private readonly XAttributeTypedValueReference<double> offsetHighLoad;
        private readonly XAttributeTypedValueReference<double> stiffnessHighLoad;
        private readonly XAttributeTypedValueReference<double> stiffnessLowLoad;
        private readonly XAttributeTypedValueReference<double> widthSpline;

		#region Constructors

		/// <summary>
		/// Creates a new SpringElement
		/// </summary>
		public SpringElement() : this(MotionModesDocument.DefaultNamespace + "Spring")
		{
		}

		/// <summary>
		/// Creates a new SpringElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public SpringElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new SpringElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public SpringElement(XElement element) : base(element)
		{
			// The units are mixed. StiffnessLowLoad and StiffnessHighLoad are documented in
			// NM/deg, while OffsetHighLoad and WidthSpline are in deg/NM, the inverse. Check units
			// before combining any of these values. StiffnessLowLoad is documented as used only
			// while spring adaption is active.
			this.stiffnessLowLoad = new XAttributeTypedValueReference<double>(this.Element, "StiffnessLowLoad");
			this.stiffnessHighLoad = new XAttributeTypedValueReference<double>(this.Element, "StiffnessHighLoad");
			this.offsetHighLoad = new XAttributeTypedValueReference<double>(this.Element, "OffsetHighLoad");
			this.widthSpline = new XAttributeTypedValueReference<double>(this.Element, "WidthSpline");
			// Adaption is created as the first child of Spring. Its name takes the wrapped
			// element's Namespace.
			var adaptionNamespace = Namespace + "Adaption";
			this.adaption = new XElementReference<SpringAdaptionElement>(this.Element, adaptionNamespace, (x) => new SpringAdaptionElement(x), (p, e) => p.AddFirst(e));
		}

		///	<summary>
		/// Adaption
		///	</summary>
		///	<value type="SpringAdaptionElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public SpringAdaptionElement Adaption
		{
			get
			{
				return this.adaption.Value;
			}

			set
			{
				this.adaption.Value = value;
			}
		}

		///	<summary>
		/// Offset of stiffness reduction for high loads with unit [deg/NM]. Depends on the axis and is calculated as follows: OffsetHighLoad = ConfigValue * Factor. Bit 15, 1,1e^-005. With LSB = 1 unit in bit 13
		///	</summary>
		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? OffsetHighLoad
		{
			get
			{
				return this.offsetHighLoad.Value;
			}

			set
			{
				this.offsetHighLoad.Value = value;
			}
		}

		///	<summary>
		/// Stiffness of the reduction stage with high load excluding all Landalia regulations. Unit [NM/deg]. Depends on the axis. StiffnessHighLoad = ConfigValue * Factor. Bit 15, 1e-005, LSB = 1 unit in bit 13
		///	</summary>
		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? StiffnessHighLoad
		{
			get
			{
				return this.stiffnessHighLoad.Value;
			}

			set
			{
				this.stiffnessHighLoad.Value = value;
			}
		}

		///	<summary>
		/// Stiffness of the reduction stage with low load excluding all Landalia regulations. This value is only used if spring adaption is active. Unit [NM/deg]. Depends on the axis. StiffnessLowLoad = ConfigValue * Factor. Bit 15, 1,1e-005 LSB = 1 unit in bit 13.
		///	</summary>
		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? StiffnessLowLoad
		{
			get
			{
				return this.stiffnessLowLoad.Value;
			}

			set
			{
				this.stiffnessLowLoad.Value = value;
			}
		}

		///	<summary>
		/// Width of spline for transition and rescue (optimization) of life span in [deg/NM]
		///	</summary>
		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? WidthSpline
		{
			get
			{
				return this.widthSpline.Value;
			}

			set
			{
				this.widthSpline.Value = value;
			}
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type Adaption
		/// </summary>
		public SpringAdaptionElement CreateAdaption()
		{
			return this.adaption.Create();
		}
		#endregion
	}
}
