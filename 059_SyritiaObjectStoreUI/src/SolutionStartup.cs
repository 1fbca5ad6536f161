using System;
using System.Resources;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI
{
	/// <summary>
	/// Solution to present at startup.
	/// </summary>
	[Serializable]
	public enum SolutionStartup
	{
		/// <summary>
		/// No startup solution.
		/// </summary>
		Empty = 0,
		/// <summary>
		/// New solution solution.
		/// </summary>
		NewSolution = 1,
		/// <summary>
		/// Open last opened solution. If no solution exists no solution will be opened.
		/// </summary>
		OpenLastOpenedSolutionOrEmpty = 2,
		/// <summary>
		/// Open last opened solution. If no solution exists new solution will be opend.
		/// </summary>
		OpenLastOpenedSolutionOrNewSolution = 3,
		EmptyProject = 4,
		OpenProject = 5,
		RecentProject = 6
	}
}
