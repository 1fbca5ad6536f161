/*
 * Wraps three API objects built from one service URL: general service info, installed packages,
 * and update jobs. It converts their models into the core interfaces. Most public calls run inside
 * a try/catch that raises RequestSucceeded after the server call, or RequestFailed with the
 * calling method's name before rethrowing. A credentials change replaces JobApi, and Dispose
 * detaches that handler. The availability checks turn any error into a logged warning and false.
 * Creating an update job first checks the restart-behaviour feature, raising FeatureMissing, whose
 * handlers can make the call abort.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BelneVel.Update.Client.Api;
using BelneVel.Update.Client.Model;
using BelneVel.Update.Client.Model.Converter;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Credentials;
using BelneVel.Update.Core.Messages;
using BelneVel.Update.Core.Packages;
using BelneVel.Update.Core.ResultFiles;

namespace BelneVel.Update.Client
{
	
	internal sealed class UpdateJobClient : IUpdateJobClient
	{

		#region Private members

		/// <summary>
		/// Subscribed to in the constructor and unsubscribed in Dispose; also passed to the job API
		/// factory every time JobApi is rebuilt.
		/// </summary>
		private readonly ICredentialsProvider credentialsProvider;

		/// <summary>
		/// Built once from the URL without the credentials provider, so unlike JobApi it is never
		/// replaced when credentials change.
		/// </summary>
		private readonly IGeneralApi generalApi;

		/// <summary>
		/// Built once like generalApi; installed packages and package types come from here, while
		/// available packages come from JobApi.
		/// </summary>
		private readonly IInstalledPackagesApi packagesApi;

		/// <summary>
		/// Kept so OnCredentialsChanged can rebuild JobApi and so a missing feature can name the
		/// server in its exception.
		/// </summary>
		private readonly Uri url;

		/// <summary>
		/// Set by Dispose so the Changed handler is removed at most once.
		/// </summary>
		private bool disposed;



		private readonly Landalia.Logging.ILogger logger = Landalia.Logging.LoggerFactory.GetLogger(typeof(UpdateJobClient));
		#endregion

		#region Private properties
		/// <summary>
		/// Replaced whenever credentials change, and every method reads the property at call time,
		/// so a request already in progress keeps the instance it started with while later calls
		/// get the new one.
		/// </summary>
		internal IUpdateJobApi JobApi { get; private set; }

		#endregion

		#region Constructor

		/// <summary>
		/// The server string is turned into the service URL by ClientUtil before the main
		/// constructor runs.
		/// </summary>
		public UpdateJobClient(string server) : this(ClientUtil.CreateUpdateServiceUrl(server)) { }

		/// <summary>
		/// Uses a DefaultCredentialsProvider when the caller supplies none.
		/// </summary>
		public UpdateJobClient(Uri url) : this(url, new DefaultCredentialsProvider()) { }

		public UpdateJobClient(Uri url, ICredentialsProvider credentialsProvider)
		{

			// Both null checks run before the Changed subscription, so a constructor that throws
			// leaves no handler attached to the provider.
			this.url = url ?? throw new ArgumentNullException("url");
			this.credentialsProvider = credentialsProvider ?? throw new ArgumentNullException("credentialsProvider");

			// Always handle credentials update immediately.
			this.credentialsProvider.Changed += OnCredentialsChanged;

			
			// Only the job API receives the credentials provider; the general and packages APIs
			// get just the URL.
			generalApi = v1.Api.ApiFactory.CreateGeneralApi(url);
			packagesApi = v1.Api.ApiFactory.CreateInstalledPackagesApi(url);
			JobApi = v1.Api.ApiFactory.CreateUpdateJobApi(url, credentialsProvider);
		}
		#endregion

		#region Interface implementation

		#region IUpdateJobClient Members
		#region Events

		public event EventHandler<MissingFeatureEventArgs> FeatureMissing;

		public event EventHandler<RequestFailedEventArgs> RequestFailed;

		public event EventHandler<RequestSucceededEventArgs> RequestSucceeded;
		#endregion
		#region Public methods

		/// <summary>
		/// Standard dispose pattern; there is no finalizer here, so SuppressFinalize has no effect
		/// beyond the convention.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The patch is converted inside the try, so a failure in the conversion is also reported
		/// through RequestFailed under the name PatchUpdateJobAsync.
		/// </summary>
		public async Task<IUpdateJob> PatchUpdateJobAsync(PatchUpdateJob patch)
		{
			try
			{
				UpdateJobModel job = await JobApi.PatchUpdateJobAsync(patch.ToPatchUpdateJobModel());
				// RequestSucceeded fires before the model is converted, so if the conversion
				// throws, listeners see both events for the same call.
				FireRequestSucceeded();
				return job.ToUpdateJob(this);

			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public void DeleteUpdateJobById(string jobId)
		{
			try
			{
				JobApi.DeleteUpdateJobById(jobId);
				FireRequestSucceeded();
			}
			catch (Exception e)
			{
				FireRequestFailed(e);
				throw;
			}
		}

		public async Task DeleteUpdateJobByIdAsync(string jobId)
		{
			try
			{
				await JobApi.DeleteUpdateJobByIdAsync(jobId);
				FireRequestSucceeded();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		/// <summary>
		/// Null filters are passed to the API unchanged; the server decides what an omitted filter
		/// means.
		/// </summary>
		public List<IUpdateJob> FindUpdateJob(string id = null, string state = null,
			string attributeKey = null, string attributeValue = null)
		{
			try
			{
                
				List<UpdateJobModel> jobModels = JobApi.FindUpdateJob(id, state, attributeKey, attributeValue);
				FireRequestSucceeded();

                // Each converted job is given this client, and Cast turns the converted items into
                // the interface type the list needs.
                return jobModels.Select(job => job.ToUpdateJob(this)).Cast<IUpdateJob>().ToList();
            }
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<List<IUpdateJob>> FindUpdateJobAsync(string id = null, string state = null,
			string attributeKey = null, string attributeValue = null)
		{
			try
			{
				List<UpdateJobModel> jobModels = await JobApi.FindUpdateJobAsync(id, state, attributeKey, attributeValue);
				FireRequestSucceeded();


                return jobModels.Select(job => job.ToUpdateJob(this))
                    .Cast<IUpdateJob>()
                    .ToList();
            }
			catch (Exception e)
			{
				FireRequestFailed(e);
				throw;
			}
		}

		public List<IPackageIdentifier> GetInstalledPackages()
		{
			try
			{
				List<PackageModel> packageModels = packagesApi.GetInstalledPackages();
				FireRequestSucceeded();
				// Converts each server package model into a package identifier; an empty server
				// list yields an empty result.
				return packageModels.Select(p => p.ToPackageIdentifier())
                    .Cast<IPackageIdentifier>()
                    .ToList();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<List<IPackageIdentifier>> GetInstalledPackagesAsync()
		{
			try
			{
				List<PackageModel> packageModels = await packagesApi.GetInstalledPackagesAsync();
				FireRequestSucceeded();
                return packageModels.Select(p => p.ToPackageIdentifier())
                    .Cast<IPackageIdentifier>()
                    .ToList();
            }
			catch (Exception e)
			{
				FireRequestFailed(e);
				throw;
			}
		}

		public List<IPackageIdentifier> GetAvailablePackages()
		{
			try
			{
				// Available packages come from the job API, which carries credentials, whereas
				// installed packages come from packagesApi.
				List<PackageModel> packageModels = JobApi.GetPackages();
				FireRequestSucceeded();
				return packageModels.Select(p => p.ToPackageIdentifier())
                    .Cast<IPackageIdentifier>()
                    .ToList();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<List<IPackageIdentifier>> GetAvailablePackagesAsync()
		{
			try
			{
				List<PackageModel> packageModels = await JobApi.GetPackagesAsync();
				FireRequestSucceeded();
                return packageModels.Select(p => p.ToPackageIdentifier())
                    .Cast<IPackageIdentifier>()
                    .ToList();
            }
			catch (Exception e)
			{
				FireRequestFailed(e);
				throw;
			}
		}

		public List<IUpdateMessage> GetJobMessages(string jobId, CultureInfo culture)
		{
			try
			{
				// A null culture is sent as a null culture name rather than being rejected.
				List<UpdateMessageModel> messages = JobApi.GetJobMessages(jobId, culture?.Name);
				FireRequestSucceeded();
				return messages.Select(m => m.ToUpdateMessage()).Cast<IUpdateMessage>().ToList();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		/// <summary>
		/// Only the file list is fetched here; each ResultFile gets a loader that downloads its
		/// content later, and those later downloads raise no success or failure events.
		/// </summary>
		public List<IResultFile> GetJobFiles(string jobId)
		{
			try
			{
				List<IResultFile> files = new List<IResultFile>();
				foreach (UpdateJobFileModel fileInfo in JobApi.GetJobFiles(jobId))
				{
					// An empty or null ActionId selects the name-only endpoint; for example,
					// ActionId "a1" instead selects the name-and-action endpoint with "a1".
					if (string.IsNullOrEmpty(fileInfo.ActionId))
					{
						// use simple variant
						files.Add(new ResultFile(fileInfo.Name, fileInfo.ActionId,
							(name, id) => JobApi.GetJobFileByName(jobId, name)));
					}
					else
					{
						// The loader reads JobApi when it runs, not when it is created, so it uses
						// whichever job API is current at download time.
						files.Add(new ResultFile(fileInfo.Name, fileInfo.ActionId,
							(name, id) => JobApi.GetJobFileByNameAndAction(jobId, name, id)));
					}
				}

				FireRequestSucceeded();
				return files;
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public IResultFile GetJobFile(string jobId, string actionId, string name)
		{
			try
			{
				// Unlike GetJobFiles, the content is downloaded right away, with the same
				// empty-actionId rule choosing the endpoint.
				Stream file = string.IsNullOrEmpty(actionId)
					? JobApi.GetJobFileByName(jobId, name)
					: JobApi.GetJobFileByNameAndAction(jobId, name, actionId);

				FireRequestSucceeded();
				// A null stream yields null. Otherwise the loader ignores its arguments and
				// returns that same stream instance on every call.
				return file != null ? new ResultFile(name, actionId, (n, i) => file) : null;
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<List<IUpdateMessage>> GetJobMessagesAsync(string jobId, CultureInfo culture)
		{
			try
			{
				List<UpdateMessageModel> messages = await JobApi.GetJobMessagesAsync(jobId, culture?.Name);
				FireRequestSucceeded();
				return messages.Select(m => m.ToUpdateMessage()).Cast<IUpdateMessage>().ToList();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public List<string> GetPackageTypes()
		{
			try
			{
				List<string> packageTypes = packagesApi.GetPackageTypes();
				FireRequestSucceeded();
				return packageTypes;
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<List<string>> GetPackageTypesAsync()
		{
			try
			{
				List<string> packageTypes = await packagesApi.GetPackageTypesAsync();
				FireRequestSucceeded();
				return packageTypes;
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public IUpdateJob GetUpdateJob()
		{
			try
			{
				UpdateJobModel job = JobApi.GetUpdateJob();
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<IUpdateJob> GetUpdateJobAsync()
		{
			try
			{
				UpdateJobModel job = await JobApi.GetUpdateJobAsync();
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public IUpdateJob GetUpdateJobById(string jobId)
		{
			// Argument validation sits outside the try, so a blank id throws without raising
			// RequestFailed.
			if (string.IsNullOrWhiteSpace(jobId))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", "jobId");
			}

			try
			{
				UpdateJobModel job = JobApi.GetUpdateJobById(jobId);
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<IUpdateJob> GetUpdateJobByIdAsync(string jobId)
		{
			if (string.IsNullOrWhiteSpace(jobId))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", "jobId");
			}

			try
			{
				UpdateJobModel job = await JobApi.GetUpdateJobByIdAsync(jobId);
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public IUpdateJob CreateUpdateJob(IUpdateInstructionSet instructionSet,
			IEnumerable<ICredential> downloadCredentials)
		{
			// Thrown before the try, so no RequestFailed event is raised for a null instruction
			// set.
			if (instructionSet == null)
			{
				throw new ArgumentNullException("instructionSet");
			}

			try
			{
				// Runs inside the try, so an aborting MissingServiceFeatureException is reported
				// through RequestFailed and then rethrown.
				EnsureAllFeaturesSupported(instructionSet);

				// Download credentials are passed into the conversion, where they become part of
				// the model sent to the server.
				UpdateInstructionSetModel updateInstructionSetModel = instructionSet.ToUpdateInstructionSetModel(downloadCredentials);
				UpdateJobModel job = JobApi.CreateUpdateJob(updateInstructionSetModel);
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<IUpdateJob> CreateUpdateJobAsync(IUpdateInstructionSet instructionSet,
			IEnumerable<ICredential> downloadCredentials)
		{
			if (instructionSet == null)
			{
				throw new ArgumentNullException("instructionSet");
			}

			try
			{
				EnsureAllFeaturesSupported(instructionSet);

				UpdateInstructionSetModel updateInstructionSetModel = instructionSet.ToUpdateInstructionSetModel(downloadCredentials);
				UpdateJobModel job = await JobApi.CreateUpdateJobAsync(updateInstructionSetModel);
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public IUpdateJob PatchUpdateJob(PatchUpdateJob patch)
		{
			if (patch == null)
			{
				throw new ArgumentNullException("patch");
			}

			try
			{
				UpdateJobModel job = JobApi.PatchUpdateJob(patch.ToPatchUpdateJobModel());
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		/// <summary>
		/// Has no try/catch: a failure creating the session propagates without RequestFailed unless
		/// the caller, such as UploadPackage, reports it.
		/// </summary>
		public IPackageUploadSession StartPackageUploadSession(string packageName,
			string packageVersion, string packageType, string packageFormat, long? packageSize)
		{
			// Only the server-issued UploadId and the current JobApi are kept in the session;
			// later part uploads go through that JobApi instance.
			ClientPackageUploadSession session = new ClientPackageUploadSession(
				JobApi.CreateUploadPackageSession(packageName, packageVersion, packageType, packageFormat, packageSize).UploadId,
				JobApi
			);
			FireRequestSucceeded();
			return session;
		}

		/// <summary>
		/// Makes no server call, so RequestSucceeded fires even if the session id does not exist on
		/// the server.
		/// </summary>
		public IPackageUploadSession GetPackageUploadSession(string uploadSessionId)
		{
			ClientPackageUploadSession session = new ClientPackageUploadSession(uploadSessionId, JobApi);
			FireRequestSucceeded();
			return session;
		}

		public void UploadPackage(string packageName, string packageVersion, string packageType,
			string packageFormat, Stream packageStream)
		{
			try
			{
				// The stream's length is sent as the declared package size when the session
				// starts.
				IPackageUploadSession session = StartPackageUploadSession(packageName, packageVersion, packageType,
					packageFormat, packageStream.GetLength());

				// Chunks are 10485760 bytes, which is 10 × 1024 × 1024.
				ChunkedStream chunkedStream = new ChunkedStream(packageStream, 10485760);
				// The do/while uploads the current chunk before calling SetNextChunk, so at least
				// one part is always uploaded, even for an empty stream.
				do
				{
					session.UploadPart(chunkedStream);
				} while (chunkedStream.SetNextChunk());

				session.Complete();
				// On success listeners get two success events: one named StartPackageUploadSession
				// and one named UploadPackage.
				FireRequestSucceeded();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		/// <summary>
		/// Raises no events and catches nothing; each result keeps only the job id and its
		/// converted state.
		/// </summary>
		public IList<IUpdateJobInfo> GetUpdateJobInfos(DateTime? startDate, DateTime? endDate,
			int? startIndex, int? count)
		{
			return JobApi.GetUpdateJobInfos(startDate, endDate, startIndex, count)
				.Select(
					x =>
						new UpdateJobInfo(x.Id, x.JobStateInfo.ToUpdateJobState()))
				.OfType<IUpdateJobInfo>()
				.ToList();
		}

		public ServiceInfo GetServiceInfo()
		{
			try
			{
				ServiceInfoModel serviceInfo = generalApi.GetServiceInfo();
				FireRequestSucceeded();
				return serviceInfo.ToServiceInfo();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<ServiceInfo> GetServiceInfoAsync()
		{
			try
			{
				ServiceInfoModel serviceInfo = await generalApi.GetServiceInfoAsync();
				FireRequestSucceeded();
				return serviceInfo.ToServiceInfo();
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public bool IsOperationAvailable(string resourceName)
		{
			try
			{
				// Resource names are compared case-insensitively. Any failure in GetServiceInfo
				// has already raised RequestFailed before it is caught, logged and turned into
				// false here.
				return GetServiceInfo().Resources.Any(r =>
					r.Name.Equals(resourceName, StringComparison.OrdinalIgnoreCase));
			}
			catch (ResourceNotFoundException error)
			{
				logger.Warn("Could not determine if operation is available due to unavailable service.", error);
				return false;
			}
			catch (UnauthorizedAccessException error)
			{
				logger.Warn("Could not determine if operation is available due to access violations.", error);
				return false;
			}
			catch (Exception error)
			{
				logger.Warn("Could not determine if operation is available due to unknown error.", error);
				return false;
			}
		}

		public bool IsOperationAvailable(string resourceName, HttpMethod method)
		{
			try
			{
				ServiceResource resource = GetServiceInfo().Resources.FirstOrDefault(r =>
					r.Name.Equals(resourceName, StringComparison.OrdinalIgnoreCase));
				// True only when a resource with the name exists and it lists an operation with
				// exactly the given HTTP method.
				return resource != null && resource.Operations.Any(o => o.Method == method);
			}
			catch (ResourceNotFoundException error)
			{
				logger.Warn("Could not determine if operation is available due to unavailable service.", error);
				return false;
			}
			catch (UnauthorizedAccessException error)
			{
				logger.Warn("Could not determine if operation is available due to access violations.", error);
				return false;
			}
			catch (Exception error)
			{
				logger.Warn("Could not determine if operation is available due to unknown error.", error);
				return false;
			}
		}

		/// <summary>
		/// Has no null check on packageSet, unlike CreateUpdateJob, and does not run the feature
		/// check.
		/// </summary>
		public IUpdateJob CreatePackageProvisioning(IProvisioningPackageSet packageSet,
			IEnumerable<ICredential> downloadCredentials)
		{
			try
			{
				ProvisioningPackageSetModel provisioningPackageSetModel =
					packageSet.ToProvisioningPackageSetModel(downloadCredentials);
				UpdateJobModel job = JobApi.CreatePackageProvisioning(provisioningPackageSetModel);
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public async Task<IUpdateJob> CreatePackageProvisioningAsync(IProvisioningPackageSet packageSet,
			IEnumerable<ICredential> downloadCredentials)
		{
			try
			{
				ProvisioningPackageSetModel provisioningPackageSetModel =
					packageSet.ToProvisioningPackageSetModel(downloadCredentials);
				UpdateJobModel job = await JobApi.CreatePackageProvisioningAsync(provisioningPackageSetModel);
				FireRequestSucceeded();
				return job.ToUpdateJob(this);
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public IList<ServiceFeature> GetServiceFeatures()
		{
			try
			{
				List<ServiceFeatureModel> serviceFeature = generalApi.GetServiceFeatures();
				FireRequestSucceeded();
				return serviceFeature.Select(x => x.ToServiceFeature()).ToArray();
			}
			catch (ResourceNotFoundException)
			{
				// A not-found response is treated as "no features" and returns an empty array
				// without raising either event.
				return new ServiceFeature[0];
			}
			catch (Exception error)
			{
				FireRequestFailed(error);
				throw;
			}
		}

		public bool IsFeatureAvailable(string featureName)
		{
			// A null minimal version means any matching feature counts, whatever its version.
			return IsFeatureAvailable(featureName, null);
		}

		public bool IsFeatureAvailable(string featureName, string minimalFeatureVersion)
		{
			try
			{
				// Matching is case-insensitive on the feature name. More than one entry may match,
				// and all of them are kept for the version test.
				ServiceFeature[] features = GetServiceFeatures()
					.Where(x => string.Equals(x.FeatureName, featureName, StringComparison.OrdinalIgnoreCase)).ToArray();
				if (minimalFeatureVersion == null)
				{
					// just check something at all
					return features.Any();
				}

				// try to parse and check if something meets the criteria
				return PackageVersion.TryParse(minimalFeatureVersion, out var minimalVersion)
					   && features.Any(feature => minimalVersion <= feature.FeatureVersion);
			}
			catch (ResourceNotFoundException error)
			{
				logger.Warn(
					"Could not determine if the feature '" + featureName +
					"' is available due to unavailable service.", error);
				return false;
			}
			catch (UnauthorizedAccessException error)
			{
				logger.Warn(
					"Could not determine if the feature '" + featureName + "' is available due to access violations.",
					error);
				return false;
			}
			catch (Exception error)
			{
				logger.Warn(
					"Could not determine if the feature '" + featureName + "' is available due to unknown error.",
					error);
				return false;
			}
		}

		#endregion
		#endregion
		#endregion
		#region Private methods

		/// <summary>
		/// Handlers are detached only on the first explicit dispose; later calls only set the flag
		/// again.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					credentialsProvider.Changed -= OnCredentialsChanged;
				}
			}
			disposed = true;
		}

		private void EnsureAllFeaturesSupported(IUpdateInstructionSet instructionSet)
		{
			// The server is queried only when at least one instruction has a RestartBehaviour
			// other than None, so plain instruction sets skip the feature lookup.
			if (instructionSet.Instructions.Any(i => i.RestartBehaviour != RestartBehaviour.None)
				&& !this.IsFeatureAvailable(UpdateServiceFeatures.RestartBehaviour))
			{
				this.HandleMissingFeature(UpdateServiceFeatures.RestartBehaviour);
			}
		}

		private void FireRequestFailed(Exception error, [CallerMemberName] string method = null)
		{
			// CallerMemberName fills in the public method that called this helper, so listeners
			// can tell which operation failed.
			this.RequestFailed?.Invoke(this, new RequestFailedEventArgs(method, error));
		}

		private void FireRequestSucceeded([CallerMemberName] string method = null)
		{
			this.RequestSucceeded?.Invoke(this, new RequestSucceededEventArgs(method));
		}

		private void HandleMissingFeature(string featureName)
		{
			// The same args object goes to every handler, so the last handler to set Resolution
			// decides the outcome.
			MissingFeatureEventArgs args = new MissingFeatureEventArgs(featureName);
			this.FeatureMissing?.Invoke(this, args);

			// Only Abort throws. With any other resolution, creation continues even though the
			// server lacks the feature.
			if (args.Resolution == MissingFeatureResolution.Abort)
			{
				throw new MissingServiceFeatureException(featureName, url.ToString());
			}
		}

		private void OnCredentialsChanged(object sender, EventArgs e)
		{
			// The new job API picks up the changed credentials, while generalApi and packagesApi
			// stay as they were.
			JobApi = v1.Api.ApiFactory.CreateUpdateJobApi(url, credentialsProvider);
		}

		#endregion

	}
}
