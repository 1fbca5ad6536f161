using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps a Motor element. Its only typed child is Friction, which uses the same FrictionElement
	/// type as the Friction under Gear.
	/// </summary>
	public class PathMotorElement : XElementBase
    {
        private readonly XElementReference<FrictionElement> friction;

		#region Constructors

		/// <summary>
		/// Creates a new PathMotorElement
		/// </summary>
		public PathMotorElement() : this(MotionModesDocument.DefaultNamespace + "Motor")
		{
		}

		/// <summary>
		/// Creates a new PathMotorElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public PathMotorElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new PathMotorElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public PathMotorElement(XElement element) : base(element)
		{
			var frictionNamespace = Namespace + "Friction";
			// A created Friction becomes the first child. Its name comes from the wrapped
			// element's Namespace, not from DefaultNamespace.
			this.friction = new XElementReference<FrictionElement>(this.Element, frictionNamespace, (x) => new FrictionElement(x), (p, e) => p.AddFirst(e));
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
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type Friction
		/// </summary>
		public FrictionElement CreateFriction()
		{
			return this.friction.Create();
		}
		#endregion
	}
}
