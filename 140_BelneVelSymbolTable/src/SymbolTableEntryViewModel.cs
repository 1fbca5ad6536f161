using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.SymbolTable.Interfaces;

namespace BelneVel.SymbolTable
{
	/// <summary>
	/// One element of a resource list with its user texts in the two cultures of the editor.
	/// </summary>
	public class SymbolTableEntryViewModel
	{
		private readonly ISymbolTableViewModel owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="SymbolTableEntryViewModel"/> class.
		/// </summary>
		public SymbolTableEntryViewModel(ISymbolTableViewModel owner, IResourceListElement element)
		{
			this.owner = owner;
			this.Element = element;
		}

		/// <summary>
		/// Gets the element.
		/// </summary>
		public IResourceListElement Element { get; }

		/// <summary>
		/// Gets the name of the element.
		/// </summary>
		public string Name
		{
			get { return this.Element.DisplayName; }
		}

		/// <summary>
		/// Gets or sets the text of the element in the first culture.
		/// </summary>
		public string FirstDescription
		{
			get { return DefaultDescriptionAttribute.GetValue(this.Element, this.owner.FirstCulture, false) ?? string.Empty; }
			set { DefaultDescriptionAttribute.SetValue(this.Element, value, this.owner.FirstCulture); }
		}

		/// <summary>
		/// Gets or sets the text of the element in the second culture.
		/// </summary>
		public string SecondDescription
		{
			get { return DefaultDescriptionAttribute.GetValue(this.Element, this.owner.SecondCulture, false) ?? string.Empty; }
			set { DefaultDescriptionAttribute.SetValue(this.Element, value, this.owner.SecondCulture); }
		}
	}
}
