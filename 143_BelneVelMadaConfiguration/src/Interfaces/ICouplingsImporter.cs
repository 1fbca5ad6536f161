using BelneVel.AtomsServices.AccessRights;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Defines an interface to import and add align and rotate coupling connections to machine.dat.
    /// </summary>
    public interface ICouplingsImporter
    {
        /// <summary>
        /// Removes all Coupling Connections for backward compatibility.
        /// </summary>
        void RemoveAllCouplingConnections();

        /// <summary>
        /// Imports and replaces all align and rotate couplings of machine.dat with its opposites respecting coupling recursion.
        /// </summary>
        /// <param name="machineDatModel">Given machine.dat model.</param>
        /// <param name="accessRightEntries">Given access right entries.</param>
        void ImportCouplings(IMachineDatModel machineDatModel, IList<AccessRightEntry> accessRightEntries);
    }
}
