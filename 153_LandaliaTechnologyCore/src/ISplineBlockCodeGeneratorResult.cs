using System.Collections.Generic;

namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines a result by a spline code generator.
	/// </summary>
	public interface ISplineBlockCodeGeneratorResult : ICodeGeneratorResult
	{
		/// <summary>
		/// Gets the spline block start identifier.
		/// </summary>
		string BlockStart { get; }

		/// <summary>
		/// Gets the spline block end identifier.
		/// </summary>
		string BlockEnd { get; }

		/// <summary>
		/// Gets a collection of elements - <see cref="Spl"/> and <see cref="SplInline"/>.
		/// </summary>
		IReadOnlyCollection<string> Elements { get; }
	}
}
