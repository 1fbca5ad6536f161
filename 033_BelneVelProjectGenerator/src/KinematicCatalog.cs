/*
 * Maps the older voltage-specific catalog names to the two voltage-independent catalog names.
 * Every robot variant, including the plain one, becomes "Robots", and every external kinematics
 * variant becomes "ExternalKinematics". Any other name passes through unchanged.
 */
using System.Collections.Generic;

namespace BelneVel.ProjectGenerator
{
	internal static class KinematicCatalog
	{
		internal const string ExternalKinematicKCatCatalogName = "ExternalKinematics";
		internal const string RobotKCatCatalogName             = "Robots";

		private static readonly List<string> ObsoleteExternalKinematicsWith86 = new List<string>()
		                                                                        {
			                                                                        "LandaliaExternalKinematics230V",
			                                                                        "LandaliaExternalKinematics380V",
			                                                                        "LandaliaExternalKinematics400V",
			                                                                        "LandaliaExternalKinematics440V",
			                                                                        "LandaliaExternalKinematics480V"
		                                                                        };

		private static readonly List<string> ObsoleteRobotCatalogsWith86 = new List<string>()
		                                                                   {
			                                                                   "LandaliaRobots",
			                                                                   "LandaliaRobots230V",
			                                                                   "LandaliaRobots380V",
			                                                                   "LandaliaRobots400V",
			                                                                   "LandaliaRobots440V",
			                                                                   "LandaliaRobots480V"
		                                                                   };

		#region Internal

		/// <summary>
		/// The robot list is checked first, then the external kinematics list. Matching is exact
		/// and case-sensitive. For example, "LandaliaRobots400V" gives "Robots",
		/// "LandaliaExternalKinematics230V" gives "ExternalKinematics", and "landaliarobots" or
		/// null are returned as given.
		/// </summary>
		internal static string ToAvailableKCatCatalog(string voltageDependentCatalog)
		{
			if (ObsoleteRobotCatalogsWith86.Contains(voltageDependentCatalog))
			{
				return RobotKCatCatalogName;
			}

			return ObsoleteExternalKinematicsWith86.Contains(voltageDependentCatalog)
				       ? ExternalKinematicKCatCatalogName
				       : voltageDependentCatalog;
		}

		#endregion
	}
}
