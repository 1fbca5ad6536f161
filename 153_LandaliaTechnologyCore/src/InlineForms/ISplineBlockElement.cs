using Landalia.TechnologyCore.CodeGenerators;

namespace Landalia.TechnologyCore.InlineForms
{
	/// <summary>
	/// Defines an interface for a spline element.
	/// </summary>
	public interface ISplineBlockElement : IInlineForm
	{
		/// <summary>
		/// Gets or sets the spline block.
		/// </summary>
		/// <value>The spline block.</value>
		ISplineBlockInlineForm SplineBlock { get; set; }

		/// <summary>
		/// Gets a value indicating whether the specified inline form can be added to the element.
		/// </summary>
		/// <param name="splineBlock">The inline form.</param>
		bool CanBeAdded(ISplineBlockInlineForm splineBlock);
	}
}
