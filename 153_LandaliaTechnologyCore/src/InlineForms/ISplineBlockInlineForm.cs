using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.InlineForms
{
	/// <summary>
	/// Defines a spline block inline form.
	/// </summary>
	public interface ISplineBlockInlineForm : IInlineForm, ICollection<ISplineBlockElement>
	{
		/// <summary>
		/// Occurs when the elements collection has changed.
		/// </summary>
		event EventHandler<SplineBlockElementChangedEventArgs> ElementsChanged;
	}
}
