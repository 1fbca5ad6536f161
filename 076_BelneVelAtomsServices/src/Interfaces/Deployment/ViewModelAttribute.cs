using System;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Interfaces.Deployment
{
	/// <summary>
	/// Assigns the corresponding view type to a view model.
	/// </summary>
	public class ViewModelAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModelAttribute" /> class.
		/// </summary>
		/// <param name="viewType">Type of the view.</param>
		public ViewModelAttribute([NotNull]Type viewType)
		{
			// A view model attribute without a view type would have nothing to map to, so null is
			// rejected at declaration.
			if (viewType == null)
			{
				throw new ArgumentNullException("viewType");
			}

			ViewType = viewType;
		}

		/// <summary>
		/// Gets or sets the type of the view.
		/// </summary>
		/// <value>
		/// The type of the view.
		/// </value>
		public Type ViewType { get; set; }
	}
}
