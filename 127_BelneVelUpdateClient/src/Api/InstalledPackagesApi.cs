/*
 * Reads the installed packages from /InstalledPackages and the known package types from
 * /PackageTypes, each as a blocking call and an awaitable GET through ApiAccessorBase. The async
 * methods pass the blocking method's name, so ExceptionFactory sees one name for both.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BelneVel.Update.Client.Client;
using BelneVel.Update.Client.Model;

namespace BelneVel.Update.Client.Api
{
    internal class InstalledPackagesApi : ApiAccessorBase, IInstalledPackagesApi
    {
        public InstalledPackagesApi(ApiClient apiClient) : base(apiClient)
        {
        }

        public List<PackageModel> GetInstalledPackages() => Get<List<PackageModel>>(nameof(GetInstalledPackages), "/InstalledPackages");

        public List<string> GetPackageTypes() => Get<List<string>>(nameof(GetPackageTypes), "/PackageTypes");

        public Task<List<PackageModel>> GetInstalledPackagesAsync() =>
            GetAsync<List<PackageModel>>(nameof(GetInstalledPackages), "/InstalledPackages");

        public Task<List<string>> GetPackageTypesAsync() => GetAsync<List<string>>(nameof(GetPackageTypes), "/PackageTypes");
    }
}
