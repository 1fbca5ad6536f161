using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps the Adaption child of Spring: the adaption type, the high-load factor, the inertia
	/// switch and the StiffnessLowLoad limits.
	/// </summary>
	public class SpringAdaptionElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<SpringAdaptionType> type;
        private readonly XAttributeTypedValueReference<double> factorHighLoad;
        private readonly XAttributeTypedValueReference<int> inertiaCalculation;
        private readonly XElementReference<StiffnessLowLoadElement> stiffnessLowLoad;

		#region Constructors

		/// <summary>
		/// Creates a new SpringAdaptionElement
		/// </summary>
		public SpringAdaptionElement() : this(MotionModesDocument.DefaultNamespace + "Adaption")
		{
		}

		/// <summary>
		/// Creates a new SpringAdaptionElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public SpringAdaptionElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new SpringAdaptionElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public SpringAdaptionElement(XElement element) : base(element)
		{
			this.type = new XAttributeTypedValueReference<SpringAdaptionType>(this.Element, "Type");
			// Per its documentation, the high-load stiffness is the computed low-load stiffness
			// multiplied by this factor.
			this.factorHighLoad = new XAttributeTypedValueReference<double>(this.Element, "FactorHighLoad");
			// InertiaCalculation is an int, not a bool. Per its documentation 0 means on and 1
			// means off, so don't convert it with a truthiness test.
			this.inertiaCalculation = new XAttributeTypedValueReference<int>(this.Element, "InertiaCalculation");
			// StiffnessLowLoad here is a child element with Min and Max. It is not the
			// StiffnessLowLoad attribute on SpringElement, which holds a single value.
			var stiffnessLowLoadNamespace = Namespace + "StiffnessLowLoad";
			this.stiffnessLowLoad = new XElementReference<StiffnessLowLoadElement>(this.Element, stiffnessLowLoadNamespace, (x) => new StiffnessLowLoadElement(x), (p, e) => p.AddFirst(e));
		}

		///	<summary>
		/// Spring adaption
		/// </summary>
		///	<value type="SpringAdaptionType">This attribute has no documentation.</value>
		public SpringAdaptionType? Type
		{
			get
			{
				return this.type.Value;
			}

			set
			{
				this.type.Value = value;
			}
		}

		///	<summary>
		/// Regulation constant for stiffness adaption on large loads in [%].
		/// The increased stiffness value is the calculated value for the configured smaller and lower stiffness multiplied with the increase factor FactorHighLoad.
		///	</summary>
		///	<value type="System.Double">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public double? FactorHighLoad
		{
			get
			{
				return this.factorHighLoad.Value;
			}

			set
			{
				this.factorHighLoad.Value = value;
			}
		}

		///	<summary>
		/// Internal use only. Inertia calculation on or off. On: 0, Off: 1
		///	</summary>
		///	<value type="System.Int32">This attribute has no documentation.</value>
		public int? InertiaCalculation
		{
			get
			{
				return this.inertiaCalculation.Value;
			}

			set
			{
				this.inertiaCalculation.Value = value;
			}
		}

		///	<value type="StiffnessLowLoadElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public StiffnessLowLoadElement StiffnessLowLoad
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
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type StiffnessLowLoad
		/// </summary>
		public StiffnessLowLoadElement CreateStiffnessLowLoad()
		{
			return this.stiffnessLowLoad.Create();
		}
		#endregion
	}
}
