using System.Collections.Generic;

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Groups parameters by category and group name.
	/// </summary>
	public interface IParameterGroupDescription : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets global category name.
		/// </summary>
		/// <value>The category.</value>
		string CategoryName { get; set; }

		/// <summary>
		/// Gets or sets group display name.
		/// </summary>
		/// <value>The description.</value>
		string GroupName { get; set; }
		/// <summary>
		/// True when GroupActions or CategoryActions carry actions to show.
		/// </summary>
		bool DefinesGroupActions { get; }
		bool DefinesCategoryActions { get; }
		IList<ISharedAction> GroupActions { get; }
		IList<ISharedAction> CategoryActions { get; }
	}
}
