using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions.PathColorConfiguration
{
	/// <summary>
	/// Represents the static main class for managing PathColorConfigurations  (like fingind the correct colordefinition  e.g.)
	/// </summary>
	public static class PathColorConfigurationExtensions
	{
		/// <summary>
		/// Methode to find <see cref="IPathColorDefinition"/> of <see cref="IPathColorConfiguration"/>.
		/// </summary>
		/// <param name="pathColorConfiguration">The pathcolorconfiguration</param>
		/// <param name="currentScope">The current visualized <see cref="IStatementScope"/>.</param>
		/// <param name="statement">The actual inspected <see cref="IPositionStatement"/>.</param>
		public static IPathColorDefinition ColorDefinition(this IPathColorConfiguration pathColorConfiguration, IStatementScope currentScope, IPositionStatement statement)
		{
			IPathColorDefinition colorDefinition = null;
			if (pathColorConfiguration != null)
			{
				// A definition matches by the statement or the scope. Among the matches the
				// highest Priority wins, and OrderBy is stable, so on a tie the last one in source
				// order wins. Null if nothing matches.
				colorDefinition = pathColorConfiguration.PathColorDefinitions
					.Where(x => x.CanHandle(statement) || x.CanHandle(currentScope))
					.OrderBy(x => x.Priority)
					.LastOrDefault();
			}
			return colorDefinition;
		}
	}
}
