using System.Collections.Generic;
using System.Threading.Tasks;
using BelneVel.Update.Client.Client;
using BelneVel.Update.Client.Model;

namespace BelneVel.Update.Client.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal interface IInstalledPackagesApi : IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Get all installed packages.
        /// </summary>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>List&lt;PackageModel&gt;</returns>
        List<PackageModel> GetInstalledPackages();

        /// <summary>
        /// Get all possible package types.
        /// </summary>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>List&lt;string&gt;</returns>
        List<string> GetPackageTypes();

        #endregion Synchronous Operations
        #region Asynchronous Operations
        /// <summary>
        /// Get all installed packages.
        /// </summary>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of List&lt;PackageModel&gt;</returns>
        Task<List<PackageModel>> GetInstalledPackagesAsync();
        
        /// <summary>
        /// Get all possible package types.
        /// </summary>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of List&lt;string&gt;</returns>
        Task<List<string>> GetPackageTypesAsync();

        #endregion Asynchronous Operations
    }
}
