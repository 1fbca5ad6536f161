namespace BelneVel.KRLDom
{
	/// <summary>
	/// Root of the value tree; the parent is fixed at construction and is null for the top element.
	/// </summary>
	public abstract class ADSElement
	{
		private ADSElement _parent;

		public ADSElement(ADSElement parent)
		{
			_parent = parent;
		}

		public ADSElement Parent 
		{
			get { return _parent; }
		}

		/// <summary>
		/// Abstraction of the method to convert the value to a string that is compatible with KRL.
		/// </summary>
		public abstract string ToADSString();
	}	
}
