/*
 * Client for the update service's jobs and packages. Each method builds a path, query and headers
 * with the private helpers and hands them to Call or Get of ApiAccessorBase, which send the
 * request and throw for an answer that ExceptionFactory turns into an exception. Every async
 * method mirrors its blocking twin and passes that twin's name. Caller-given path parts are
 * escaped with Uri.EscapeDataString. Package uploads use two paths on the active job: the session
 * is opened at /ActiveUpdateJob/Packages, and chunks go to that path extended by the upload id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using BelneVel.Update.Client.Client;
using BelneVel.Update.Client.Model;
using RestSharp;

namespace BelneVel.Update.Client.Api
{
    /// <summary>
    /// Jobs live under /UpdateJobs/{jobId}; the job being executed is /ActiveUpdateJob, and package
    /// uploads go to that job through /ActiveUpdateJob/Packages.
    /// </summary>
    internal class UpdateJobApi : ApiAccessorBase, IUpdateJobApi
    {
        public UpdateJobApi(ApiClient apiClient) : base(apiClient)
        {
        }

        /// <summary>
        /// Posts the package set to /Packages, not /UpdateJobs, and reads the job model back from
        /// the answer.
        /// </summary>
        public UpdateJobModel CreatePackageProvisioning(ProvisioningPackageSetModel packageSet) =>
            Get<UpdateJobModel>(nameof(CreatePackageProvisioning), "/Packages", Method.POST, body: packageSet);

        public UpdateJobModel CreateUpdateJob(UpdateInstructionSetModel instructionSet) =>
            Get<UpdateJobModel>(nameof(CreateUpdateJob), "/UpdateJobs", Method.POST, body: instructionSet);

        /// <summary>
        /// The package data is sent as query values, not as a body; a null packageFormat or
        /// packageSize is put in the dictionary as a null value.
        /// </summary>
        public UploadSessionModel CreateUploadPackageSession(string packageName, string packageVersion, string packageType,
            string packageFormat = default(string), long? packageSize = default(long?)) =>
            Get<UploadSessionModel>(nameof(CreateUploadPackageSession), "/ActiveUpdateJob/Packages", Method.POST,
                UploadQuery(packageName, packageVersion, packageType, packageFormat, packageSize));

        /// <summary>
        /// A null jobId makes JobPath throw ArgumentNullException before any request is sent.
        /// </summary>
        public void DeleteUpdateJobById(string jobId) => Call(nameof(DeleteUpdateJobById), JobPath(jobId), Method.DELETE);

        /// <summary>
        /// All four filters are always placed in the query dictionary, with unset ones as null
        /// values; ApiClient.CallApi decides what is sent for those.
        /// </summary>
        public List<UpdateJobModel> FindUpdateJob(string id = default(string), string state = default(string),
            string attributeKey = default(string), string attributeValue = default(string)) =>
            Get<List<UpdateJobModel>>(nameof(FindUpdateJob), "/UpdateJobs", query: FindQuery(id, state, attributeKey, attributeValue));

        /// <summary>
        /// The whole answer body is held in memory; ToStream wraps its raw bytes, or an empty array
        /// when there are none.
        /// </summary>
        public Stream GetJobFileByName(string jobId, string name) =>
            ToStream(Call(nameof(GetJobFileByName), FilePath(jobId, name)));

        /// <summary>
        /// Same file path as GetJobFileByName, with the action id added as the actionId query
        /// value.
        /// </summary>
        public Stream GetJobFileByNameAndAction(string jobId, string name, string actionId) =>
            ToStream(Call(nameof(GetJobFileByNameAndAction), FilePath(jobId, name), query: ActionQuery(actionId)));

        public List<UpdateJobFileModel> GetJobFiles(string jobId) =>
            Get<List<UpdateJobFileModel>>(nameof(GetJobFiles), JobPath(jobId) + "/Files");

        /// <summary>
        /// An Accept-Language header is sent only for a non-empty acceptLanguage; otherwise no
        /// headers are passed.
        /// </summary>
        public List<UpdateMessageModel> GetJobMessages(string jobId, string acceptLanguage = default(string)) =>
            Get<List<UpdateMessageModel>>(nameof(GetJobMessages), JobPath(jobId) + "/Messages", headers: LanguageHeader(acceptLanguage));

        public List<PackageModel> GetPackages() => Get<List<PackageModel>>(nameof(GetPackages), "/Packages");

        /// <summary>
        /// Reads the active job at /ActiveUpdateJob, unlike GetUpdateJobById, which reads a stored
        /// job by id.
        /// </summary>
        public UpdateJobModel GetUpdateJob() => Get<UpdateJobModel>(nameof(GetUpdateJob), "/ActiveUpdateJob");

        public UpdateJobModel GetUpdateJobById(string jobId) => Get<UpdateJobModel>(nameof(GetUpdateJobById), JobPath(jobId));

        /// <summary>
        /// Dates use the "o" round-trip format and numbers use the invariant culture, so the query
        /// text does not depend on the machine's culture.
        /// </summary>
        public List<UpdateJobInfoModel> GetUpdateJobInfos(DateTime? startDate = default(DateTime?), DateTime? endDate = default(DateTime?),
            int? startIndex = default(int?), int? count = default(int?)) =>
            Get<List<UpdateJobInfoModel>>(nameof(GetUpdateJobInfos), "/UpdateJobInfos", query: InfoQuery(startDate, endDate, startIndex, count));

        /// <summary>
        /// The job's Id selects the path and the whole model is the PATCH body. A null Id makes
        /// JobPath throw ArgumentNullException.
        /// </summary>
        public UpdateJobModel PatchUpdateJob(PatchUpdateJobModel job) =>
            Get<UpdateJobModel>(nameof(PatchUpdateJob), JobPath(job.Id), Method.PATCH, body: job);

        /// <summary>
        /// The upload id is escaped into the path, uploadType goes in the query, and a null package
        /// is sent as an empty byte array.
        /// </summary>
        public void UploadPackageChunck(string uploadId, string uploadType, byte[] package) =>
            Call(nameof(UploadPackageChunck), "/ActiveUpdateJob/Packages/" + Uri.EscapeDataString(uploadId), Method.PUT,
                new Dictionary<string, string> { { "uploadType", uploadType } }, package ?? new byte[0]);

        public Task<UpdateJobModel> CreatePackageProvisioningAsync(ProvisioningPackageSetModel packageSet) =>
            GetAsync<UpdateJobModel>(nameof(CreatePackageProvisioning), "/Packages", Method.POST, body: packageSet);

        public Task<UpdateJobModel> CreateUpdateJobAsync(UpdateInstructionSetModel instructionSet) =>
            GetAsync<UpdateJobModel>(nameof(CreateUpdateJob), "/UpdateJobs", Method.POST, body: instructionSet);

        public Task<UploadSessionModel> CreateUploadPackageSessionAsync(string packageName, string packageVersion, string packageType,
            string packageFormat = default(string), long? packageSize = default(long?)) =>
            GetAsync<UploadSessionModel>(nameof(CreateUploadPackageSession), "/ActiveUpdateJob/Packages", Method.POST,
                UploadQuery(packageName, packageVersion, packageType, packageFormat, packageSize));

        public Task DeleteUpdateJobByIdAsync(string jobId) => CallAsync(nameof(DeleteUpdateJobById), JobPath(jobId), Method.DELETE);

        public Task<List<UpdateJobModel>> FindUpdateJobAsync(string id = default(string), string state = default(string),
            string attributeKey = default(string), string attributeValue = default(string)) =>
            GetAsync<List<UpdateJobModel>>(nameof(FindUpdateJob), "/UpdateJobs", query: FindQuery(id, state, attributeKey, attributeValue));

        /// <summary>
        /// The response is awaited before it is wrapped; ConfigureAwait(false) lets the
        /// continuation run on any thread.
        /// </summary>
        public async Task<Stream> GetJobFileByNameAsync(string jobId, string name) =>
            ToStream(await CallAsync(nameof(GetJobFileByName), FilePath(jobId, name)).ConfigureAwait(false));

        public async Task<Stream> GetJobFileByNameAndActionAsync(string jobId, string name, string actionId) =>
            ToStream(await CallAsync(nameof(GetJobFileByNameAndAction), FilePath(jobId, name), query: ActionQuery(actionId)).ConfigureAwait(false));

        public Task<List<UpdateJobFileModel>> GetJobFilesAsync(string jobId) =>
            GetAsync<List<UpdateJobFileModel>>(nameof(GetJobFiles), JobPath(jobId) + "/Files");

        public Task<List<UpdateMessageModel>> GetJobMessagesAsync(string jobId, string acceptLanguage = default(string)) =>
            GetAsync<List<UpdateMessageModel>>(nameof(GetJobMessages), JobPath(jobId) + "/Messages", headers: LanguageHeader(acceptLanguage));

        public Task<List<PackageModel>> GetPackagesAsync() => GetAsync<List<PackageModel>>(nameof(GetPackages), "/Packages");

        public Task<UpdateJobModel> GetUpdateJobAsync() => GetAsync<UpdateJobModel>(nameof(GetUpdateJob), "/ActiveUpdateJob");

        public Task<UpdateJobModel> GetUpdateJobByIdAsync(string jobId) => GetAsync<UpdateJobModel>(nameof(GetUpdateJobById), JobPath(jobId));

        public Task<List<UpdateJobInfoModel>> GetUpdateJobInfosAsync(DateTime? startDate = default(DateTime?),
            DateTime? endDate = default(DateTime?), int? startIndex = default(int?), int? count = default(int?)) =>
            GetAsync<List<UpdateJobInfoModel>>(nameof(GetUpdateJobInfos), "/UpdateJobInfos", query: InfoQuery(startDate, endDate, startIndex, count));

        public Task<UpdateJobModel> PatchUpdateJobAsync(PatchUpdateJobModel job) =>
            GetAsync<UpdateJobModel>(nameof(PatchUpdateJob), JobPath(job.Id), Method.PATCH, body: job);

        public Task UploadPackageChunckAsync(string uploadId, string uploadType, byte[] package) =>
            CallAsync(nameof(UploadPackageChunck), "/ActiveUpdateJob/Packages/" + Uri.EscapeDataString(uploadId), Method.PUT,
                new Dictionary<string, string> { { "uploadType", uploadType } }, package ?? new byte[0]);

        /// <summary>
        /// Example: jobId "a/b" becomes "/UpdateJobs/a%2Fb", so a slash in an id cannot add a path
        /// level.
        /// </summary>
        private static string JobPath(string jobId)
        {
            if (jobId == null) throw new ArgumentNullException(nameof(jobId));
            return "/UpdateJobs/" + Uri.EscapeDataString(jobId);
        }

        /// <summary>
        /// Example: ("j1", "log 1.txt") becomes "/UpdateJobs/j1/Files/log%201.txt". A null name
        /// makes Uri.EscapeDataString throw ArgumentNullException.
        /// </summary>
        private static string FilePath(string jobId, string name) => JobPath(jobId) + "/Files/" + Uri.EscapeDataString(name);

        private static Dictionary<string, string> ActionQuery(string actionId) =>
            new Dictionary<string, string> { { "actionId", actionId } };

        private static Dictionary<string, string> LanguageHeader(string acceptLanguage) =>
            string.IsNullOrEmpty(acceptLanguage) ? null : new Dictionary<string, string> { { "Accept-Language", acceptLanguage } };

        private static Dictionary<string, string> FindQuery(string id, string state, string attributeKey, string attributeValue) =>
            new Dictionary<string, string> { { "id", id }, { "state", state }, { "attributeKey", attributeKey }, { "attributeValue", attributeValue } };

        private static Dictionary<string, string> UploadQuery(string packageName, string packageVersion, string packageType,
            string packageFormat, long? packageSize) =>
            new Dictionary<string, string>
            {
                { "packageName", packageName }, { "packageVersion", packageVersion }, { "packageType", packageType },
                { "packageFormat", packageFormat }, { "packageSize", packageSize?.ToString(CultureInfo.InvariantCulture) }
            };

        private static Dictionary<string, string> InfoQuery(DateTime? startDate, DateTime? endDate, int? startIndex, int? count) =>
            new Dictionary<string, string>
            {
                { "startDate", startDate?.ToString("o", CultureInfo.InvariantCulture) },
                { "endDate", endDate?.ToString("o", CultureInfo.InvariantCulture) },
                { "startIndex", startIndex?.ToString(CultureInfo.InvariantCulture) },
                { "count", count?.ToString(CultureInfo.InvariantCulture) }
            };
    }
}
