using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;
using System;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps one Axis entry of a motion mode: the Number and EKOActive attributes plus the Gear and
	/// Motor children. Per the documentation, Number counts from 1 (A1 = 1) while
	/// MMAxisAdapterAxisElement.ID counts from 0, so axis A3 is Number 3 here and ID 2 in the
	/// adapter file.
	/// </summary>
	public class PathAxisElement : XElementBase
    {
        private readonly XElementReference<PathGearElement> gear;
        private readonly XElementReference<PathMotorElement> motor;
        private readonly XAttributeTypedValueReference<ulong> number;
        private readonly XAttributeTypedValueReference<bool> ekoActive;

		#region Constructors

		/// <summary>
		/// Creates a new PathAxisElement
		/// </summary>
		public PathAxisElement() : this(MotionModesDocument.DefaultNamespace + "Axis")
		{
		}

		/// <summary>
		/// Creates a new PathAxisElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public PathAxisElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new PathAxisElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public PathAxisElement(XElement element) : base(element)
		{
			// The attribute names are plain strings without a namespace, because XML attributes
			// are unqualified unless they have a prefix.
			this.number = new XAttributeTypedValueReference<ulong>(this.Element, "Number");
			this.ekoActive = new XAttributeTypedValueReference<bool>(this.Element, "EKOActive");
			// Both child names take the wrapped element's Namespace. gearNamespace also serves as
			// the anchor for Motor below.
			var gearNamespace = Namespace + "Gear";
			var motorNamespace = Namespace + "Motor";
			// Gear is inserted first and Motor is given the Gear name as its anchor, which keeps
			// Gear ahead of Motor. Renaming Gear means changing both lines.
			this.gear = new XElementReference<PathGearElement>(this.Element, gearNamespace, (x) => new PathGearElement(x), (p, e) => p.AddFirst(e));
			this.motor = new XElementReference<PathMotorElement>(this.Element, motorNamespace, (x) => new PathMotorElement(x), (p, e) => p.AddAfter(e, gearNamespace));
		}

		///	<summary>
		/// Gear
		///	</summary>
		///	<value type="PathGearElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public PathGearElement Gear
		{
			get
			{
				return this.gear.Value;
			}

			set
			{
				this.gear.Value = value;
			}
		}

		///	<summary>
		/// Motor
		///	</summary>
		///	<value type="PathMotorElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public PathMotorElement Motor
		{
			get
			{
				return this.motor.Value;
			}

			set
			{
				this.motor.Value = value;
			}
		}

		///	<summary>
		/// Axis Number
		/// Number = 1 represents the configuration of the axis A1, number = 2 represents the configuration of axis A2.
		/// Values above 6 represent axes in additive kinematic systems.
		///	</summary>
		///	<value type="System.UInt64">This attribute has no documentation.</value>
		///	<required>This attribute is required</required>
		public ulong? Number
		{
			get
			{
				return this.number.Value;
			}

			set
			{
				this.number.Value = value;
			}
		}

		///	<summary>
		/// EKO state of axis A1 / A2 is set to inactive when EKOActive = false
		///	</summary>
		///	<value type="System.Boolean">This attribute has no documentation.</value>
		public bool? EkoActive
		{
			get
			{
				return this.ekoActive.Value;
			}

			set
			{
				this.ekoActive.Value = value;
			}
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type Gear
		/// </summary>
		public PathGearElement CreateGear()
		{
			return this.gear.Create();
		}

		/// <summary>
		/// Creates new and empty child elements of type Motor
		/// </summary>
		public PathMotorElement CreateMotor()
		{
			return this.motor.Create();
		}
		#endregion
	}
}
