/*
 * Contract for request/response access to an update service: creating, finding, patching and
 * deleting update jobs, reading their messages and result files, listing installed and available
 * packages and package types, uploading packages, and reading service info and features. Many
 * operations come both as a blocking call and as a Task-returning one. IsFeatureAvailable and
 * IsOperationAvailable let a caller test support before making a call. RequestFailed,
 * RequestSucceeded and FeatureMissing report outcomes as events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

using BelneVel.Update.Client.Model;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Credentials;
using BelneVel.Update.Core.Messages;
using BelneVel.Update.Core.Packages;
using BelneVel.Update.Core.ResultFiles;
using ServiceFeature = BelneVel.Update.Client.Model.ServiceFeature;

namespace BelneVel.Update.Client
{
    public interface IUpdateJobClient
    {   
        /// <summary>
        /// Occurs when a request was failed.
        /// </summary>
        event EventHandler<RequestFailedEventArgs> RequestFailed;

        /// <summary>
        /// Occurs when a request was succeeded.
        /// </summary>
        event EventHandler<RequestSucceededEventArgs> RequestSucceeded;

        /// <summary>
        /// Occurs when a feature is missing on the target device.
        /// </summary>
        event EventHandler<MissingFeatureEventArgs> FeatureMissing;
        /// <summary>
        /// The download credentials are passed beside the package set;
        /// RestConverter.ToProvisioningPackageSetModel puts such credentials into the
        /// DownloadCredentials of the model it builds.
        /// </summary>
        IUpdateJob CreatePackageProvisioning(IProvisioningPackageSet packageSet, IEnumerable<ICredential> downloadCredentials);
        Task<IUpdateJob> CreatePackageProvisioningAsync(IProvisioningPackageSet packageSet, IEnumerable<ICredential> downloadCredentials);
        IUpdateJob CreateUpdateJob(IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials);
        Task<IUpdateJob> CreateUpdateJobAsync(IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials);
        void DeleteUpdateJobById(string jobId);
        Task DeleteUpdateJobByIdAsync(string jobId);
        /// <summary>
        /// Each filter is optional and defaults to null, so any subset of id, state and attribute
        /// key and value can be given.
        /// </summary>
        List<IUpdateJob> FindUpdateJob(string id = null, string state = null, string attributeKey = null, string attributeValue = null);
        Task<List<IUpdateJob>> FindUpdateJobAsync(string id = null, string state = null, string attributeKey = null, string attributeValue = null);
        List<IPackageIdentifier> GetAvailablePackages();
        Task<List<IPackageIdentifier>> GetAvailablePackagesAsync();
        List<IPackageIdentifier> GetInstalledPackages();
        Task<List<IPackageIdentifier>> GetInstalledPackagesAsync();
        /// <summary>
        /// One result file is addressed by job, action and name, while GetJobFiles takes only the
        /// job id.
        /// </summary>
        IResultFile GetJobFile(string jobId, string actionId, string name);
        List<IResultFile> GetJobFiles(string jobId);
        List<IUpdateMessage> GetJobMessages(string jobId, CultureInfo culture);
        Task<List<IUpdateMessage>> GetJobMessagesAsync(string jobId, CultureInfo culture);
        List<string> GetPackageTypes();
        Task<List<string>> GetPackageTypesAsync();

        /// <summary>
        /// Takes an upload session id as a string and returns that session.
        /// </summary>
        IPackageUploadSession GetPackageUploadSession(string uploadSessionId);

        /// <summary>
        /// These return the ServiceFeature alias and ServiceInfo types, not the ServiceFeatureModel
        /// and ServiceInfoModel that IGeneralApi returns.
        /// </summary>
        IList<ServiceFeature> GetServiceFeatures();
        ServiceInfo GetServiceInfo();

        Task<ServiceInfo> GetServiceInfoAsync();
        IUpdateJob GetUpdateJob();
        Task<IUpdateJob> GetUpdateJobAsync();
        IUpdateJob GetUpdateJobById(string jobId);
        Task<IUpdateJob> GetUpdateJobByIdAsync(string jobId);
        /// <summary>
        /// All four range and paging arguments are nullable, so each can be left unset.
        /// </summary>
        IList<IUpdateJobInfo> GetUpdateJobInfos(DateTime? startDate, DateTime? endDate, int? startIndex, int? count);
        /// <summary>
        /// One overload takes only the feature name; the other also takes a minimal version string.
        /// </summary>
        bool IsFeatureAvailable(string featureName);
        bool IsFeatureAvailable(string featureName, string minimalFeatureVersion);
        /// <summary>
        /// One overload takes only the resource name; the other also an HttpMethod.
        /// </summary>
        bool IsOperationAvailable(string resourceName);
        bool IsOperationAvailable(string resourceName, HttpMethod method);
        /// <summary>
        /// Takes a PatchUpdateJob, which RestConverter.ToPatchUpdateJobModel turns into a model
        /// carrying its Id, Execute, Cancel and ForceStart.
        /// </summary>
        IUpdateJob PatchUpdateJob(PatchUpdateJob job);

        Task<IUpdateJob> PatchUpdateJobAsync(PatchUpdateJob job);

        /// <summary>
        /// packageSize is a nullable long, so the size can be omitted; UploadPackage instead takes
        /// the package content as a Stream.
        /// </summary>
        IPackageUploadSession StartPackageUploadSession(string packageName, string packageVersion, string packageType, string packageFormat, long? packageSize);
        void UploadPackage(string packageName, string packageVersion, string packageType, string packageFormat, System.IO.Stream packageStream);
    }
}
