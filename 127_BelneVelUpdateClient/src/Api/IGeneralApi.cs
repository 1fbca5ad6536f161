using System.Collections.Generic;
using System.Threading.Tasks;
using BelneVel.Update.Client.Client;
using BelneVel.Update.Client.Model;

namespace BelneVel.Update.Client.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal interface IGeneralApi : IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Get all service features.
        /// </summary>
        /// <remarks>
        /// Returns a list with all optional features of the service. Each element contains the feature name (key) and the version of the feature (value).
        /// If no optional features are supported by the service, the response is empty.
        /// </remarks>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>List&lt;ServiceFeatureModel&gt;</returns>
        List<ServiceFeatureModel> GetServiceFeatures();
        
        /// <summary>
        /// Get service info.
        /// </summary>
        /// <remarks>
        /// Returns information about the service.
        /// </remarks>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>ServiceInfoModel</returns>
        ServiceInfoModel GetServiceInfo();
        #endregion Synchronous Operations
        #region Asynchronous Operations
        /// <summary>
        /// Get all service features.
        /// </summary>
        /// <remarks>
        /// Returns a list with all optional features of the service. Each element contains the feature name (key) and the version of the feature (value).
        /// If no optional features are supported by the service, the response is empty.
        /// </remarks>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of List&lt;ServiceFeatureModel&gt;</returns>
        Task<List<ServiceFeatureModel>> GetServiceFeaturesAsync();
        
        /// <summary>
        /// Get service info.
        /// </summary>
        /// <remarks>
        /// Returns information about the service.
        /// </remarks>
        /// <exception cref="BelneVel.Update.Client.Client.ApiException">Thrown when fails to make API call</exception>
        /// <returns>Task of ServiceInfoModel</returns>
        Task<ServiceInfoModel> GetServiceInfoAsync();
        #endregion Asynchronous Operations
    }
}
