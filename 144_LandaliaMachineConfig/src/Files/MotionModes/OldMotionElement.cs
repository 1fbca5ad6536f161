using System.Xml.Linq;
 using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.MotionModes
{
	/// <summary>
	/// Wraps an OldMotion element whose only typed child is FIRFilter. The fields only bind to the
	/// wrapped XElement, so every read and write goes straight to the XML tree.
	/// </summary>
	public class OldMotionElement : XElementBase
    {
        private readonly XElementReference<FirFilterElement> firFilter;

		#region Constructors

		/// <summary>
		/// Creates a new OldMotionElement
		/// </summary>
		public OldMotionElement() : this(MotionModesDocument.DefaultNamespace + "OldMotion")
		{
		}

		/// <summary>
		/// Creates a new OldMotionElement with a specific XName
		/// </summary>
		/// <param name="name">The XName of the XElement</param>
		public OldMotionElement(XName name) : this(new XElement(name))
		{
		}

		/// <summary>
		/// Creates a new OldMotionElement from an XElement
		/// </summary>
		/// <param name="element">Underlying element</param>
		public OldMotionElement(XElement element) : base(element)
		{
			// The child name is built from the wrapped element's Namespace, not from
			// DefaultNamespace.
			var firFilterNamespace = Namespace + "FIRFilter";
			// A newly created FIRFilter is inserted as the first child.
			this.firFilter = new XElementReference<FirFilterElement>(this.Element, firFilterNamespace, (x) => new FirFilterElement(x), (p, e) => p.AddFirst(e));
		}

		///	<summary>
		/// FIRFilter
		///	</summary>
		///	<value type="FirFilterElement">This element has no documentation.</value>
		public FirFilterElement FirFilter
		{
			get
			{
				return this.firFilter.Value;
			}

			set
			{
				this.firFilter.Value = value;
			}
		}
		#endregion

		#region Create methods
		/// <summary>
		/// Creates new and empty child elements of type FIRFilter
		/// </summary>
		public FirFilterElement CreateFirfilter()
		{
			return this.firFilter.Create();
		}
		#endregion
	}
}
