using System;

namespace BelneVel.KRLDom
{
	public class ADSVariable : ADSElement
	{
		public readonly string _name;
		ADSValue _value;

		/// <summary>
		/// A variable's parent is the struct that holds it, or null for a top-level variable.
		/// </summary>
		public ADSVariable(string name, StructValue parent) : base(parent)
		{
			_name = name;
		}

		public event EventHandler Changed;

		public string Name
		{
			get { return _name; }
		}

		public ADSValue Value
		{
			get { return _value; }
			set 
			{ 
				// Compares references, so assigning the same instance again raises no Changed
				// event.
				if (_value != value)
				{
					_value = value;
					if (Changed != null) Changed(this, EventArgs.Empty);
				}
			}
		}

		public override string ToADSString()
		{
			// Uses the value's ToADSString, so the layout follows the KRL form and a null
			// value yields just the name and a space.
			return _name + " " + (_value != null ? _value.ToADSString() : null);
		}

		public override string ToString()
		{
			return _name + " " + _value;
		}
	}
}
