using System.Collections.Generic;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.DataAccess
{
    /// <summary>
    ///     The IReadWriteAccessHandler defines methods used to access read and write the MaDa
    ///     configuration.
    /// </summary>
    public interface IReadWriteAccessHandler
    {
        /// <summary>
        /// Produces the actions needed to write a value to an item of the root object.
        /// </summary>
        IEnumerable<DataAccessAction> GetWriteActions(
            INamedDomainObject rootObject, ReadWriteAccessItem item, object value);

        /// <summary>
        /// Prepares write actions before they run.
        /// </summary>
        void PrepareActions(IEnumerable<DataAccessAction> writeActions);
    }

    /// <summary>
    /// Creates a handler for the given data access scheme.
    /// </summary>
    public interface IReadWriteAccessHandlerFactory
    {
        IReadWriteAccessHandler CreateReadWriteAccessHandler(string dataAccessScheme);
    }
}
