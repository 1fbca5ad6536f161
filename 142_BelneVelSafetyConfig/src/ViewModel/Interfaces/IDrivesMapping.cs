using System.Collections.Generic;
using BelneVel.SafetyConfig.Interfaces;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Relates safety drives to drive numbers, taking coupled drives into account. A coupling
    /// grouping exists only when the safety machine data and the safety parameters agree. Otherwise
    /// GetCouplingGroups returns an empty dictionary, and callers must read that as "no valid
    /// grouping", not as "no coupled drives". Every method takes the list of drives and throws
    /// ArgumentNullException when that list is null.
    /// </summary>
    public interface IDrivesMapping
    {
        /// <summary>
        /// In case of equal and valid coupling configuration:<br/>
        /// Group together the single <see cref="ISafetyDrive"/> entries to a dictionary of "master" (Key) 
        /// and "slave" (Value) where the drive numbers are equal to the safety machine data to match the
        /// safety parameter mapping to drive numbers.<br/>
        /// In case of different coupling configuration: empty dictionary will return.
        /// Because the safety machine data and the safety parameter data mapping to drive numbers were different even false.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">List is a null reference.</exception>
        /// <param name="allDrives">Drives and its coupling configurations.</param>
        Dictionary<string, IList<ISafetyDrive>> GetCouplingGroups(IList<ISafetyDrive> allDrives);

        /// <summary>
        /// Get a dictionary of safety driveNumber/numberType (Key value pair).<br/>
        /// <br/>
        /// E.g. 1/A1, 2/A2, ... On a robot with six drives.
        /// E.g. 1/A1, 2/A4, ... On a robot with six drives, whereby A3 and A4 coupled in safety mdat and safety machine parameters.
        /// E.g. 3/A4, 4/E1, ... On a robot with four drives, whereby A1 and A4 coupled in safety mdat and safety machine parameters.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">List is a null reference.</exception>
        /// <param name="allDrives">Drives and its coupling configurations.</param>
        /// <returns>A dictionary of safety driveNumber/numberType (Key value pair).</returns>
        Dictionary<uint, ISafetyDrive> GetDriveMappings(IList<ISafetyDrive> allDrives);

        /// <summary>
        /// In assumption of non coupled drives
        /// </summary>
        /// <exception cref="System.ArgumentNullException">List is a null reference.</exception>
        /// <param name="allDrives">Drives and its coupling configurations.</param>
        /// <returns>hashlist of equal drive numbers</returns>
        HashSet<uint> ResetEqualNonCouplingDriveNumbers(IList<ISafetyDrive> allDrives);

        /// <summary>
        /// In assumption of coupled drives.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">List is a null reference.</exception>
        /// <param name="couplingGroups">Drives and its coupling configurations.</param>
        /// <returns>hashlist of unequal drive numbers</returns>
        HashSet<uint> ResetUnEqualCouplingDriveNumbers(Dictionary<string, IList<ISafetyDrive>> couplingGroups);
    }
}
