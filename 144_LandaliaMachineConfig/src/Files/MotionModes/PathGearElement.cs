using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps a Gear element with Friction, Damper and Spring children. PathMotorElement also has a
	/// Friction child of the same FrictionElement type.
	/// </summary>
	public class PathGearElement : XElementBase
    {
        private readonly XElementReference<DamperElement> damper;
        private readonly XElementReference<FrictionElement> friction;
        private readonly XElementReference<SpringElement> spring;

		#region Constructors

		/// <summary>
		/// Creates a new PathGearElement
		/// </summary>
		public PathGearElement() : this(MotionModesDocument.DefaultNamespace + "Gear")
		{
		}

		/// <summary>
		/// Creates a new PathGearElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public PathGearElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new PathGearElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public PathGearElement(XElement element) : base(element)
		{
			// All three child names take the wrapped element's Namespace.
			var frictionNamespace = Namespace + "Friction";
			var damperNamespace = Namespace + "Damper";
			var springNamespace = Namespace + "Spring";
			// The insert delegates form a chain: Friction goes first, Damper is anchored on
			// Friction and Spring on Damper. The field declaration order has no effect on
			// placement; only these delegates decide it. A new child placed between two of them
			// must take over the anchor of the one that follows it.
			this.friction = new XElementReference<FrictionElement>(this.Element, frictionNamespace, (x) => new FrictionElement(x), (p, e) => p.AddFirst(e));
			this.damper = new XElementReference<DamperElement>(this.Element, damperNamespace, (x) => new DamperElement(x), (p, e) => p.AddAfter(e, frictionNamespace));
			this.spring = new XElementReference<SpringElement>(this.Element, springNamespace, (x) => new SpringElement(x), (p, e) => p.AddAfter(e, damperNamespace));
		}

		///	<summary>
		/// Damper
		///	</summary>
		///	<value type="DamperElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public DamperElement Damper
		{
			get
			{
				return this.damper.Value;
			}

			set
			{
				this.damper.Value = value;
			}
		}

		///	<summary>
		/// Friction
		///	</summary>
		///	<value type="FrictionElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public FrictionElement Friction
		{
			get
			{
				return this.friction.Value;
			}

			set
			{
				this.friction.Value = value;
			}
		}

		///	<summary>
		/// Spring
		///	</summary>
		///	<value type="SpringElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public SpringElement Spring
		{
			get
			{
				return this.spring.Value;
			}

			set
			{
				this.spring.Value = value;
			}
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type Damper
		/// </summary>
		public DamperElement CreateDamper()
		{
			return this.damper.Create();
		}

		/// <summary>
		/// Creates new and empty child elements of type Friction
		/// </summary>
		public FrictionElement CreateFriction()
		{
			return this.friction.Create();
		}

		/// <summary>
		/// Creates new and empty child elements of type Spring
		/// </summary>
		public SpringElement CreateSpring()
		{
			return this.spring.Create();
		}
		#endregion
	}
}
