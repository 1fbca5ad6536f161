using System.Collections.Generic;
using Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Interface for the coupling group configuration.
    /// </summary>
    public interface ICouplingGroupConfiguration
    {
        /// <summary>
        /// Determines whether this instance [can create coupling group] the specified driveUnits.
        /// </summary>
        /// <param name="driveUnits">The drive units.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can create coupling group] the specified driveUnits; otherwise, <c>false</c>
        /// </returns>
        bool CanCreateCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits);

        /// <summary>
        /// Determines whether this instance [can create coupling group] the specified driveUnits.
        /// </summary>
        /// <param name="driveUnits">The drive units.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can create coupling group] the specified driveUnits; otherwise, <c>false</c>
        /// </returns>
        bool CanCreateCouplingGroup(IEnumerable<string> driveUnits);

        /// <summary>
        /// Determines whether [can remove coupling group] [the specified coupling groups].
        /// </summary>
        /// <param name="couplingGroups">The coupling groups.</param>
        /// <returns>
        ///   <c>true</c> if [can remove coupling group] [the specified coupling groups]; otherwise, <c>false</c>
        /// </returns>
        bool CanRemoveCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups);

        /// <summary>
        /// Determines whether [can remove coupling group] [the specified coupling group].
        /// </summary>
        /// <param name="couplingGroup">The coupling group.</param>
        /// <returns>
        ///   <c>true</c> if [can remove coupling group] [the specified coupling group]; otherwise, <c>false</c>
        /// </returns>
        bool CanRemoveCouplingGroup(IScriptingDriveConfigurationDriveUnit couplingGroup);

        /// <summary>
        /// Determines whether [can remove coupling group] [the specified coupling group names].
        /// </summary>
        /// <param name="couplingGroups">The coupling group names.</param>
        /// <returns>
        ///   <c>true</c> if [can remove coupling group] [the specified coupling group names]; otherwise, <c>false</c>
        /// </returns>
        bool CanRemoveCouplingGroup(IEnumerable<string> couplingGroups);

        /// <summary>
        /// Determines whether [can remove coupling group] [the specified coupling group name].
        /// </summary>
        /// <param name="couplingGroup">The coupling group name.</param>
        /// <returns>
        ///   <c>true</c> if [can remove coupling group] [the specified coupling group name]; otherwise, <c>false</c>
        /// </returns>
        bool CanRemoveCouplingGroup(string couplingGroup);

        /// <summary>
        /// Creates the coupling group.
        /// </summary>
        /// <param name="driveUnits">The drive units.</param>
        void CreateCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits);

        /// <summary>
        /// Creates the coupling group.
        /// </summary>
        /// <param name="driveUnits">The drive units.</param>
        void CreateCouplingGroup(IEnumerable<string> driveUnits);

        /// <summary>
        /// Gets the coupling groups.
        /// </summary>
        /// <returns>List of coupling groups</returns>
        IList<IScriptingDriveConfigurationDriveUnit> GetCouplingGroups();

        /// <summary>
        /// Removes the coupling group.
        /// </summary>
        /// <param name="couplingGroups">The coupling group names.</param>
        void RemoveCouplingGroup(IEnumerable<string> couplingGroups);

        /// <summary>
        /// Removes the coupling group.
        /// </summary>
        /// <param name="couplingGroup">The coupling group name.</param>
        void RemoveCouplingGroup(string couplingGroup);

        /// <summary>
        /// Removes the coupling group.
        /// </summary>
        /// <param name="couplingGroups">The coupling groups.</param>
        void RemoveCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups);

        /// <summary>
        /// Removes the coupling group.
        /// </summary>
        /// <param name="couplingGroup">The coupling group.</param>
        void RemoveCouplingGroup(IScriptingDriveConfigurationDriveUnit couplingGroup);
    }
}
