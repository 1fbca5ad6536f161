using BelneVel.Krl2.Contracts;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.InlineForms
{
	/// <summary>
	/// Defines an interface for importing KRL language commands.
	/// </summary>
	public interface ISplineElementImporter : IKrlLanguageImporter
	{
		/// <summary>
		/// Imports the specified krl commands.
		/// </summary>
		/// <param name="krlStatements">The KRL commands.</param>
		/// <param name="splineBlockData">The spline block data.</param>
		void Import(IEnumerable<IKrlStatement> krlStatements, ISplineBlockData splineBlockData);
	}
}
