using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps a Scaling element whose single child is ReductionLevelEco.
	/// </summary>
	public class ScalingElement : XElementBase
    {
        private readonly XElementReference<ReductionLevelEcoElement> reductionLevel;

		#region Constructors

		/// <summary>
		/// Creates a new ScalingElement
		/// </summary>
		public ScalingElement() : this(MotionModesDocument.DefaultNamespace + "Scaling")
		{
		}

		/// <summary>
		/// Creates a new ScalingElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public ScalingElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new ScalingElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public ScalingElement(XElement element) : base(element)
		{
			// The property is called ReductionLevel but the XML child is named ReductionLevelEco,
			// so searching files for the property name won't find the element.
			var reductionLevelNamespace = Namespace + "ReductionLevelEco";
			// A created child is inserted first.
			this.reductionLevel = new XElementReference<ReductionLevelEcoElement>(this.Element, reductionLevelNamespace, (x) => new ReductionLevelEcoElement(x), (p, e) => p.AddFirst(e));
		}

		///	<value type="ReductionLevelEcoElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public ReductionLevelEcoElement ReductionLevel
		{
			get
			{
				return this.reductionLevel.Value;
			}

			set
			{
				this.reductionLevel.Value = value;
			}
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type ReductionLevel
		/// </summary>
		public ReductionLevelEcoElement CreateReductionLevel()
		{
			return this.reductionLevel.Create();
		}
		#endregion
	}
}
