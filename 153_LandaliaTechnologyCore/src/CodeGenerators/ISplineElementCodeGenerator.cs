using Landalia.TechnologyCore.InlineForms;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// Object is responsible for generating code for spline elements.
	/// </summary>
	public interface ISplineElementCodeGenerator : IInlineFormCodeGenerator,
		IParameterValidationContext,
		IParameterContainer
	{
		/// <summary>
		/// Set when the element is generated inside a spline block rather than on its own.
		/// </summary>
		bool RunsInsideBlock { get; set; }
	}
}
