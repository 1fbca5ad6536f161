/*
 * Reads the update service's features from /ServiceFeatures and its info from /ServiceInfo, each
 * as a blocking call and an awaitable GET through ApiAccessorBase. The async methods pass the
 * blocking method's name, so ExceptionFactory sees the same name for both.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BelneVel.Update.Client.Client;
using BelneVel.Update.Client.Model;

namespace BelneVel.Update.Client.Api
{
    internal class GeneralApi : ApiAccessorBase, IGeneralApi
    {
        public GeneralApi(ApiClient apiClient) : base(apiClient)
        {
        }

        public List<ServiceFeatureModel> GetServiceFeatures() => Get<List<ServiceFeatureModel>>(nameof(GetServiceFeatures), "/ServiceFeatures");

        public ServiceInfoModel GetServiceInfo() => Get<ServiceInfoModel>(nameof(GetServiceInfo), "/ServiceInfo");

        public Task<List<ServiceFeatureModel>> GetServiceFeaturesAsync() =>
            GetAsync<List<ServiceFeatureModel>>(nameof(GetServiceFeatures), "/ServiceFeatures");

        public Task<ServiceInfoModel> GetServiceInfoAsync() => GetAsync<ServiceInfoModel>(nameof(GetServiceInfo), "/ServiceInfo");
    }
}
