using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelneVel.Update.Client.Api
{
    using Model;
    using Client;
    using System.IO;

    ///<summary>
    /// UpdateJobApi
    ///</summary>
    internal interface IUpdateJobApi : Client.IApiAccessor
    {
        #region Synchronous Operations
        /// <summary>
        /// Create a new UpdateJob with the option to provision packages.
        /// </summary>
        /// <remarks>
        /// Only packages that are not installed yet will be installed once the job is
        /// started. Since packages are not automatically installed on the client system
        /// they will not be affected by desired provisioning states (eg. packages with
        /// the desired states ABSENT, NOT_INSTALLED or REMOVED will not be uninstalled)
        /// 
        /// 
        /// Only upload of files and single files as reference supported.
        /// 
        /// </remarks>
        UpdateJobModel CreatePackageProvisioning(ProvisioningPackageSetModel packageSet);

        /// <summary>
        /// Create a new UpdateJob
        /// </summary>
        /// <remarks>
        /// 
        /// Only upload of files and single files as reference supported
        /// 
        /// </remarks>
        /// <param name='instructionSet'>
        /// The update instructions and packages
        /// </param>
        UpdateJobModel CreateUpdateJob(UpdateInstructionSetModel instructionSet);

        /// <summary>
        /// Create an update package upload session
        /// </summary>
        UploadSessionModel CreateUploadPackageSession( string packageName,  string packageVersion,  string packageType,  string packageFormat = default(string),  long? packageSize = default(long?));

        /// <summary>
        /// Delete an existing UpdateJob
        /// </summary>
        /// <param name='jobId'>
        /// The unique identifier of the job
        /// </param>
        void DeleteUpdateJobById( string jobId);

        /// <summary>
        /// Find Update Job IDs by matching states or attributes
        /// </summary>
        List<UpdateJobModel> FindUpdateJob( string id = default(string),  string state = default(string),  string attributeKey = default(string),  string attributeValue = default(string));

        /// <summary>
        /// Download an UpdateJob file.
        /// </summary>
        Stream GetJobFileByName( string jobId,  string name);

        /// <summary>
        /// Download an UpdateJob file by Name and ActionId.
        /// </summary>
        Stream GetJobFileByNameAndAction( string jobId,  string name,  string actionId);

        /// <summary>
        /// Get a list of files that are downloaded for a specified job
        /// </summary>
        List<UpdateJobFileModel> GetJobFiles( string jobId);

        /// <summary>
        /// Get the list with all stored Job messages.
        /// </summary>
        List<UpdateMessageModel> GetJobMessages( string jobId,  string acceptLanguage = default(string));

        /// <summary>
        /// Gets the list of Update packages that are available
        /// </summary>
        List<PackageModel> GetPackages();

        /// <summary>
        /// Get an existing update job.
        /// </summary>
        UpdateJobModel GetUpdateJob();

        /// <summary>
        /// Get an existing update job by ID.
        /// </summary>
        /// <param name='jobId'>
        /// The unique identifier of the job
        /// </param>
        UpdateJobModel GetUpdateJobById( string jobId);

        /// <summary>
        /// Gets all job information of the last 28 days for the given time period
        /// with the last job that was executed on top.
        /// </summary>
        List<UpdateJobInfoModel> GetUpdateJobInfos( DateTime? startDate = default(DateTime?),  DateTime? endDate = default(DateTime?),  int? startIndex = default(int?),  int? count = default(int?));

        /// <summary>
        /// Patch an existing UpdateJob
        /// </summary>
        /// <param name='job'>
        /// The data to update the job
        /// </param>
        UpdateJobModel PatchUpdateJob( PatchUpdateJobModel job);

        /// <summary>
        /// Uploads a package chunk for the specified upload session
        /// </summary>
        void UploadPackageChunck( string uploadId,  string uploadType,  byte[] package);
        #endregion

        #region Asynchronous Operations
        /// <summary>
        /// Create a new UpdateJob with the option to provision packages.
        /// </summary>
        /// <remarks>
        /// Only packages that are not installed yet will be installed once the job is
        /// started. Since packages are not automatically installed on the client system
        /// they will not be affected by desired provisioning states (eg. packages with
        /// the desired states ABSENT, NOT_INSTALLED or REMOVED will not be uninstalled)
        /// 
        /// 
        /// Only upload of files and single files as reference supported.
        /// 
        /// </remarks>
        Task<UpdateJobModel> CreatePackageProvisioningAsync(ProvisioningPackageSetModel packageSet);

        /// <summary>
        /// Create a new UpdateJob
        /// </summary>
        /// <remarks>
        /// 
        /// Only upload of files and single files as reference supported
        /// 
        /// </remarks>
        /// <param name='instructionSet'>
        /// The update instructions and packages
        /// </param>
        Task<UpdateJobModel> CreateUpdateJobAsync(UpdateInstructionSetModel instructionSet);

        /// <summary>
        /// Create an update package upload session
        /// </summary>
        Task<UploadSessionModel> CreateUploadPackageSessionAsync( string packageName,  string packageVersion,  string packageType,  string packageFormat = default(string),  long? packageSize = default(long?));

        /// <summary>
        /// Delete an existing UpdateJob
        /// </summary>
        /// <param name='jobId'>
        /// The unique identifier of the job
        /// </param>
        Task DeleteUpdateJobByIdAsync( string jobId);

        /// <summary>
        /// Find Update Job IDs by matching states or attributes
        /// </summary>
        Task<List<UpdateJobModel>> FindUpdateJobAsync( string id = default(string),  string state = default(string),  string attributeKey = default(string),  string attributeValue = default(string));

        /// <summary>
        /// Download an UpdateJob file.
        /// </summary>
        Task<Stream> GetJobFileByNameAsync( string jobId,  string name);

        /// <summary>
        /// Download an UpdateJob file by Name and ActionId.
        /// </summary>
        Task<Stream> GetJobFileByNameAndActionAsync( string jobId,  string name,  string actionId);

        /// <summary>
        /// Get a list of files that are downloaded for a specified job
        /// </summary>
        Task<List<UpdateJobFileModel>> GetJobFilesAsync( string jobId);

        /// <summary>
        /// Get the list with all stored Job messages.
        /// </summary>
        Task<List<UpdateMessageModel>> GetJobMessagesAsync( string jobId,  string acceptLanguage = default(string));

        /// <summary>
        /// Gets the list of Update packages that are available
        /// </summary>
        Task<List<PackageModel>> GetPackagesAsync();

        /// <summary>
        /// Get an existing update job.
        /// </summary>
        Task<UpdateJobModel> GetUpdateJobAsync();

        /// <summary>
        /// Get an existing update job by ID.
        /// </summary>
        /// <param name='jobId'>
        /// The unique identifier of the job
        /// </param>
        Task<UpdateJobModel> GetUpdateJobByIdAsync( string jobId);

        /// <summary>
        /// Gets all job information of the last 28 days for the given time period
        /// with the last job that was executed on top.
        /// </summary>
        Task<List<UpdateJobInfoModel>> GetUpdateJobInfosAsync( DateTime? startDate = default(DateTime?),  DateTime? endDate = default(DateTime?),  int? startIndex = default(int?),  int? count = default(int?));

        /// <summary>
        /// Patch an existing UpdateJob
        /// </summary>
        /// <param name='job'>
        /// The data to update the job
        /// </param>
        Task<UpdateJobModel> PatchUpdateJobAsync( PatchUpdateJobModel job);

        /// <summary>
        /// Uploads a package chunk for the specified upload session
        /// </summary>
        Task UploadPackageChunckAsync( string uploadId,  string uploadType,  byte[] package);
        #endregion
    }
}
