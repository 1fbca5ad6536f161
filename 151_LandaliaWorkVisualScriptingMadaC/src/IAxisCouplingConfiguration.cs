using System.Collections.Generic;
using Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Interface for the axis coupling configuration.
    /// </summary>
    public interface IAxisCouplingConfiguration
    {
        /// <summary>
        /// Determines whether [can disable coupling] [the specified couplingGroups].
        /// </summary>
        /// <param name="couplingGroups">The coupling groups.</param>
        /// <returns>
        ///   <c>true</c> if [can disable coupling] [the specified couplingGroups]; otherwise, <c>false</c>
        /// </returns>
        bool CanDisableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups);

        /// <summary>
        /// Determines whether [can disable coupling] [the specified couplingGroup].
        /// </summary>
        /// <param name="couplingGroup">The coupling group.</param>
        /// <returns>
        ///   <c>true</c> if [can disable coupling] [the specified couplingGroup]; otherwise, <c>false</c>
        /// </returns>
        bool CanDisableCoupling(IScriptingDriveConfigurationDriveUnit couplingGroup);

        /// <summary>
        /// Determines whether [can disable coupling] [the specified coupling group names].
        /// </summary>
        /// <param name="couplingGroups">The coupling group names.</param>
        /// <returns>
        ///   <c>true</c> if [can disable coupling] [the specified coupling group names]; otherwise, <c>false</c>
        /// </returns>
        bool CanDisableCoupling(IEnumerable<string> couplingGroups);

        /// <summary>
        /// Determines whether [can disable coupling] [the specified coupling group name].
        /// </summary>
        /// <param name="couplingGroup">The coupling group name.</param>
        /// <returns>
        ///   <c>true</c> if [can disable coupling] [the specified coupling group name]; otherwise, <c>false</c>
        /// </returns>
        bool CanDisableCoupling(string couplingGroup);

        /// <summary>
        /// Determines whether [can enable coupling] [the specified drive units].
        /// </summary>
        /// <param name="driveUnits">The drive units.</param>
        /// <returns>
        ///   <c>true</c> if [can enable coupling] [the specified drive units]; otherwise, <c>false</c>
        /// </returns>
        bool CanEnableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits);

        /// <summary>
        /// Determines whether [can enable coupling] [the specified drive unit].
        /// </summary>
        /// <param name="driveUnit">The drive unit.</param>
        /// <returns>
        ///   <c>true</c> if [can enable coupling] [the specified drive unit]; otherwise, <c>false</c>
        /// </returns>
        bool CanEnableCoupling(IScriptingDriveConfigurationDriveUnit driveUnit);

        /// <summary>
        /// Determines whether [can enable coupling] [the specified drive unit names].
        /// </summary>
        /// <param name="driveUnits">The drive unit names.</param>
        /// <returns>
        ///   <c>true</c> if [can enable coupling] [the specified drive unit names]; otherwise, <c>false</c>
        /// </returns>
        bool CanEnableCoupling(IEnumerable<string> driveUnits);

        /// <summary>
        /// Determines whether [can enable coupling] [the specified drive unit name].
        /// </summary>
        /// <param name="driveUnit">The drive unit name.</param>
        /// <returns>
        ///   <c>true</c> if [can enable coupling] [the specified drive unit name]; otherwise, <c>false</c>
        /// </returns>
        bool CanEnableCoupling(string driveUnit);

        /// <summary>
        /// Disables the coupling.
        /// </summary>
        /// <param name="couplingGroups">The coupling groups.</param>
        void DisableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups);

        /// <summary>
        /// Disables the coupling.
        /// </summary>
        /// <param name="couplingGroup">The coupling group.</param>
        void DisableCoupling(IScriptingDriveConfigurationDriveUnit couplingGroup);

        /// <summary>
        /// Disables the coupling.
        /// </summary>
        /// <param name="couplingGroups">The coupling group names.</param>
        void DisableCoupling(IEnumerable<string> couplingGroups);

        /// <summary>
        /// Disables the coupling.
        /// </summary>
        /// <param name="couplingGroup">The coupling group name.</param>
        void DisableCoupling(string couplingGroup);

        /// <summary>
        /// Enables the coupling.
        /// </summary>
        /// <param name="driveUnits">The drive unit names.</param>
        void EnableCoupling(IEnumerable<string> driveUnits);

        /// <summary>
        /// Enables the coupling.
        /// </summary>
        /// <param name="driveUnit">The drive unit name.</param>
        void EnableCoupling(string driveUnit);

        /// <summary>
        /// Enables the coupling.
        /// </summary>
        /// <param name="driveUnits">The drive units.</param>
        void EnableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits);

        /// <summary>
        /// Enables the coupling.
        /// </summary>
        /// <param name="driveUnit">The drive unit.</param>
        void EnableCoupling(IScriptingDriveConfigurationDriveUnit driveUnit);

        /// <summary>
        /// Gets the axis couplings.
        /// </summary>
        /// <returns>List of all available couplings</returns>
        IList<IScriptingDriveConfigurationDriveUnit> GetAxisCouplings();
    }
}
