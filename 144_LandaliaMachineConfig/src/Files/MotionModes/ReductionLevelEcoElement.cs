using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Holds the EKO reduction percentages for velocity and acceleration as integer attributes.
	/// </summary>
	public class ReductionLevelEcoElement : XElementBase
    {
        private readonly XAttributeTypedValueReference<int> acceleration;
        private readonly XAttributeTypedValueReference<int> velocity;

		#region Constructors

		/// <summary>
		/// Creates a new ReductionLevelEcoElement
		/// </summary>
		public ReductionLevelEcoElement() : this(MotionModesDocument.DefaultNamespace + "ReductionLevelEco")
		{
		}

		/// <summary>
		/// Creates a new ReductionLevelEcoElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public ReductionLevelEcoElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new ReductionLevelEcoElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public ReductionLevelEcoElement(XElement element) : base(element)
		{
			// Worked example of the documented formula: Velocity 80, a motor constant of 0.5
			// against a maximum of 1.0 and a protection factor of 1 give a drive factor of 0.80 ×
			// 0.5 × 1 = 0.4. Acceleration follows the same form.
			this.velocity = new XAttributeTypedValueReference<int>(this.Element, "Velocity");
			this.acceleration = new XAttributeTypedValueReference<int>(this.Element, "Acceleration");
		}

		///	<summary>
		/// EKO Velocity
		/// Controller Drive Factor = EKO Velocity % * Velocity Factor * Application protection factor with Velocity Factor = Motor constant / Motor constant maximum
		///	</summary>
		///	<value type="System.Int32">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public int? Velocity
		{
			get
			{
				return this.velocity.Value;
			}

			set
			{
				this.velocity.Value = value;
			}
		}
		///	<summary>
		/// EKO Acceleration
		/// Controller Drive Factor = EKO Acceleration % * Acceleration Factor * Application protection factor with Acceleration Factor = Motor constant / Motor constant maximum
		///	</summary>
		///	<value type="System.Int32">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public int? Acceleration
		{
			get
			{
				return this.acceleration.Value;
			}

			set
			{
				this.acceleration.Value = value;
			}
		}
		#endregion

		#region Create methods
		#endregion
	}
}
