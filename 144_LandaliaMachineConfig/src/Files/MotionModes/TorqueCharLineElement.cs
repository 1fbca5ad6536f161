using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// A torque characteristic line made of an x-Axis child and a y-Axis child, each holding seven
	/// values.
	/// </summary>
	public class TorqueCharLineElement : XElementBase
    {
        private readonly XElementReference<XAxisElement> xAxis;
        private readonly XElementReference<YAxisElement> yAxis;

		#region Constructors

		/// <summary>
		/// Creates a new TorqueCharLineElement
		/// </summary>
		public TorqueCharLineElement() : this(MotionModesDocument.DefaultNamespace + "TorqueCharLine")
		{
		}

		/// <summary>
		/// Creates a new TorqueCharLineElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public TorqueCharLineElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new TorqueCharLineElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public TorqueCharLineElement(XElement element) : base(element)
		{
			// The XML names contain a hyphen, which XML allows but C# identifiers don't; that is
			// why the properties are named XAxis and YAxis. Keep these literals exactly as
			// written.
			var xAxisElementName = Namespace + "x-Axis";
			this.xAxis = new XElementReference<XAxisElement>(this.Element, xAxisElementName, (x) => new XAxisElement(x), (p, e) => p.AddFirst(e));
			var yAxisElementName = Namespace + "y-Axis";
			// y-Axis is given x-Axis as its anchor, which keeps the x-Axis, y-Axis order.
			this.yAxis = new XElementReference<YAxisElement>(this.Element, yAxisElementName, (x) => new YAxisElement(x), (p, e) => p.AddAfter(e, xAxisElementName));
		}

		///	<value type="XAxisElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public XAxisElement XAxis
		{
			get
			{
				return this.xAxis.Value;
			}

			set
			{
				this.xAxis.Value = value;
			}
		}

		///	<value type="YAxisElement">This element has no documentation.</value>
		///	<required>This element is required</required>
		public YAxisElement YAxis
		{
			get
			{
				return this.yAxis.Value;
			}

			set
			{
				this.yAxis.Value = value;
			}
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type XAxis
		/// </summary>
		public XAxisElement CreateXAxis()
		{
			return this.xAxis.Create();
		}

		/// <summary>
		/// Creates new and empty child elements of type YAxis
		/// </summary>
		public YAxisElement CreateYAxis()
		{
			return this.yAxis.Create();
		}
		#endregion
	}
}
