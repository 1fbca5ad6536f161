/*
 * Adds an asynchronous open taking a connection string to the base ISolutionStore.
 */
using System.Threading.Tasks;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.Common.OptionPackage.Contracts
{
    /// <summary>
    /// ISolutionStoreAsync interface.
    /// </summary>
    public interface ISolutionStoreAsync : ISolutionStore
    {
        Task OpenAsync(string connectionString);
    }
}
