using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	[System.Diagnostics.DebuggerDisplay("{DisplayName}  = {Value} (Checked={IsChecked})")]
	public class CheckableValue
	{
		/// <summary>
		/// The display name and value are fixed once constructed. Only the checked and editable
		/// state can change.
		/// </summary>
		public CheckableValue(string displayName, object value)
		{
			DisplayName = displayName;
			Value = value;
		}

		public string DisplayName { get; }

		public object Value { get; }

		public bool IsChecked { get; set; }

		public bool IsEditable { get; set; } = true;
	}

	/// <summary>
	/// Offers a set of checkbox-style options for one parameter.
	/// </summary>
	public class CheckableValues : ParameterAttribute, ICheckableValues, IParameterAttribute, INotifyPropertyChanged
	{
		/// <summary>
		///     Used e.g. for a checkbox controller, if a customer has special requirements on the way how checkable values
		///     are being translated to the parameter value.
		/// </summary>
		public Func<IEnumerable<CheckableValue>, object> ValueConversionHandler { get; set; }

		public CheckableValues([NotNull] IEnumerable<CheckableValue> values)
		{
			if (values == null)
			{
				throw new ArgumentNullException(nameof(values));
			}

			// Copies the input, though the property can be replaced later through its setter.
			Values = new List<CheckableValue>(values);
		}

		public IList<CheckableValue> Values { get; set; }
	}
}
