 /*
  * Wraps a REST update service client and a push-notification client behind one object that keeps
  * a cache of update jobs and a connection state. Every job obtained through any call is routed
  * through GetJobFromOrAddToCache, so callers always receive one shared instance per job id. That
  * instance is later changed in place, either by pulling fresh data from the server (Refresh,
  * RefreshUpdateJobs) or by notification handlers that patch single properties. A
  * ReaderWriterLockSlim guards the UpdateJobs dictionary. ConnectionState is updated by request
  * outcomes and by the notification channel, and raises ConnectionStateChanged only on a real
  * change. In Automatic refresh mode the notification handlers are attached and the channel is
  * connected; leaving that mode detaches them and disconnects.
  */
 using System;
 using System.Collections.Generic;
 using System.Globalization;
 using System.Linq;
 using System.Net;
 using System.Net.Security;
 using System.Reflection;
 using System.Security.Cryptography.X509Certificates;
 using System.Threading;
 using System.Threading.Tasks;
 using Landalia.Logging;
 using BelneVel.Update.Client.Certificates;
 using BelneVel.Update.Client.Model;
 using BelneVel.Update.Client.Notifications;
 using BelneVel.Update.Core;
 using BelneVel.Update.Core.Credentials;
 using BelneVel.Update.Core.Messages;
 using BelneVel.Update.Core.Packages;
 
 namespace BelneVel.Update.Client
 {
     public class RestUpdateService : IUpdateClient, IUpdateService, IDisposable
     {
         #region Fields
 
         /// <summary>
         /// Recursion is allowed because GetOrCreateUpdateJob calls GetUpdateJob while holding the
         /// write lock, and that call reaches GetJobFromOrAddToCache, which takes the upgradeable
         /// read lock again on the same thread; a non-recursive lock would throw there.
         /// </summary>
         private readonly ReaderWriterLockSlim updateJobLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
         /// <summary>
         /// Backing field for ConnectionState; written only through the property setter, so change
         /// detection and the event stay in one place.
         /// </summary>
         private ConnectionState connectionState;
         private bool disposed;
         private RefreshMode refreshMode;
 
         #endregion Fields
 
         #region Constructors
 
         /// <summary>
         /// Runs once per AppDomain before the first use of the type, and adds the certificate
         /// check to the process-wide ServicePointManager callback chain instead of replacing it.
         /// </summary>
         static RestUpdateService()
         {
             // The type is resolved by name with throwOnError false, so a runtime without this
             // assembly identity yields null and falls into the warning branch instead of failing
             // type initialisation.
             var servicePoint = Type.GetType("System.Net.ServicePointManager, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", throwOnError: false);
             if (servicePoint != null)
             {
                 var propertyInfo = servicePoint.GetRuntimeProperty("ServerCertificateValidationCallback");
                 try
                 {
                     // The current callback is read and combined with this one, so callbacks that
                     // other code registered earlier stay in the chain.
                     var callbacks = propertyInfo.GetValue(null) as RemoteCertificateValidationCallback;
                     callbacks += CertificateValidationCallback;
                     // If GetRuntimeProperty found no such property, propertyInfo is null and the
                     // resulting exception is caught and logged below; type initialisation still
                     // succeeds.
                     propertyInfo.SetValue(null, callbacks);
                     Logger.Debug("Successfully registered RemoteCertificateValidationCallback.");
                 }
                 catch (Exception ex)
                 {
                     Logger.Error("Error while registering cartificate validation callback", ex);
                 }
             }
             else
             {
                 Logger.Warn("Clould not register certificate validation callback");
             }
         }
 
         /// <summary>
         /// The string constructors turn the server name into a service Uri with
         /// CreateUpdateServiceUrl and then chain to the Uri constructors, which set Address to
         /// that Uri's host.
         /// </summary>
         public RestUpdateService(string server)
             : this(server.CreateUpdateServiceUrl(), new DefaultCredentialsProvider())
         {
         }
 
         public RestUpdateService(string server, RefreshMode refreshMode)
             : this(server.CreateUpdateServiceUrl(), new DefaultCredentialsProvider(), refreshMode)
         {
         }
 
         public RestUpdateService(string server, ICredentialsProvider credentialsProvider)
             : this(server.CreateUpdateServiceUrl(), credentialsProvider)
         {
         }
 
         public RestUpdateService(string server, ICredentialsProvider credentialsProvider, RefreshMode refreshMode)
             : this(server.CreateUpdateServiceUrl(), credentialsProvider, refreshMode)
         {
         }
 
         public RestUpdateService(Uri url)
             : this(url, new DefaultCredentialsProvider())
         {
             Address = url.Host;
         }
 
         public RestUpdateService(Uri url, RefreshMode refreshMode)
             : this(url, new DefaultCredentialsProvider(), refreshMode)
         {
             Address = url.Host;
         }
 
         /// <summary>
         /// Builds both concrete clients from the same Uri, so REST requests and notifications go
         /// to one server.
         /// </summary>
         public RestUpdateService(Uri url, ICredentialsProvider credentialsProvider)
             : this(new UpdateJobClient(url, credentialsProvider), new UpdateNotificationClient(url))
         {
             Address = url.Host;
         }
 
         public RestUpdateService(Uri url, ICredentialsProvider credentialsProvider, RefreshMode refreshMode)
             : this(new UpdateJobClient(url, credentialsProvider), new UpdateNotificationClient(url), refreshMode)
         {
             Address = url.Host;
         }
 
         /// <summary>
         /// Internal entry points taking ready-made clients; Address is not set on this path and
         /// stays null.
         /// </summary>
         internal RestUpdateService(IUpdateJobClient updateJobClient, IUpdateNotificationClient updateNotificationApi)
             : this(updateJobClient, updateNotificationApi, RefreshMode.Automatic)
         {
         }
 
         internal RestUpdateService(IUpdateJobClient updateJobClient, IUpdateNotificationClient updateNotificationApi, RefreshMode refreshMode)
         {
             // Both clients are checked before anything is wired, because the steps below
             // subscribe to UpdateClient events and may connect UpdateNotificationApi.
             if (updateJobClient == null)
             {
                 throw new ArgumentNullException(nameof(updateJobClient));
             }
             if (updateNotificationApi == null)
             {
                 throw new ArgumentNullException(nameof(updateNotificationApi));
             }
 
             this.UpdateClient = updateJobClient;
             this.UpdateNotificationApi = updateNotificationApi;
             // These three handlers keep ConnectionState in step with every REST call and forward
             // missing-feature reports; Dispose detaches them again.
             this.UpdateClient.RequestFailed += this.OnRequestFailed;
             this.UpdateClient.RequestSucceeded += this.OnRequestSucceeded;
             this.UpdateClient.FeatureMissing += this.OnFeatureMissing;
 
             // The RefreshMode setter acts only when the value differs from the field's current
             // value.
             this.RefreshMode = refreshMode;
             this.ConnectionState = ConnectionState.Unknown;
 
             // ATTENTION: Initialization of UpdateNotificationApi and RefreshMode must be done in the above order,
             // because the ant client subscribes / unsubscribes to notifications depending on 'RefreshMode' property!
 
             // Force initial subscription if refresh mode is 'automatic'.
             if (refreshMode == RefreshMode.Automatic)
             {
                 // The setter alone cannot be relied on to subscribe at construction time, so the
                 // automatic case is handled by calling SubscribeNotifications directly.
                 this.SubscribeNotifications();
             }
         }
 
         /// <summary>
         /// Cache keyed by job id, using the default ordinal, case-sensitive string comparison.
         /// Every read or write goes through updateJobLock.
         /// </summary>
         internal IDictionary<string, IUpdateJob> UpdateJobs { get; } =
             new Dictionary<string, IUpdateJob>();
 
         #endregion Constructors
 
         #region Events
 
         /// <summary>
         /// Raised by the ConnectionState setter only when the value actually changes.
         /// </summary>
         public event EventHandler ConnectionStateChanged;
 
         public event EventHandler<UpdateJobDeletedEventArgs> UpdateJobDeleted;
 
         public event EventHandler<UpdateJobEventArgs> UpdateJobFinished;
 
         public event EventHandler<UpdateJobEventArgs> UpdateJobStarted;
 
         public event EventHandler<MissingFeatureEventArgs> FeatureMissing;
 
         #endregion Events
 
         #region Properties
 
         /// <summary>
         /// Values come from three sources: REST request outcomes (OnRequestSucceeded and
         /// OnRequestFailed), the notification channel (OnConnectionStateChanged and
         /// SubscribeNotifications), and explicit assignments in Refresh and the query methods.
         /// </summary>
         public ConnectionState ConnectionState
         {
             get { return this.connectionState; }
             private set
             {
                 // Setting the same value again is a no-op, so repeated Connected reports after
                 // each successful request raise no event.
                 if (this.connectionState == value)
                 {
                     return;
                 }
 
                 Logger.Trace("Changing connection state from '{0}' to '{1}'", this.connectionState, value);
                 this.connectionState = value;
                 this.ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
             }
         }
 
         /// <summary>
         /// Switching to Automatic attaches all notification handlers and connects the channel; any
         /// other value detaches them and disconnects. Setting the current value again does
         /// nothing.
         /// </summary>
         public RefreshMode RefreshMode
         {
             get { return this.refreshMode; }
             set
             {
                 if (this.refreshMode == value)
                 {
                     return;
                 }
                 this.refreshMode = value;
                 if (this.refreshMode == RefreshMode.Automatic)
                 {
                     this.SubscribeNotifications();
                 }
                 else
                 {
                     this.UnsubscribeNotifications();
                 }
             }
         }
 
         /// <summary>
         /// A logger is fetched from LoggerFactory on every access rather than stored in a field.
         /// </summary>
         internal static ILogger Logger => LoggerFactory.GetLogger<RestUpdateService>();
 
         internal IUpdateJobClient UpdateClient { get; }
 
         /// <summary>Getter for the callback method using <see cref="CertificateValidation.ValidateServerCertificate" />.</summary>
         public static RemoteCertificateValidationCallback Callback =>
             new RemoteCertificateValidationCallback(CertificateValidationCallback);
 
         /// <summary>
         /// Set to null by Dispose, so members that use it must not run after disposal.
         /// </summary>
         internal IUpdateNotificationClient UpdateNotificationApi { get; private set; }
 
         #endregion Properties
 
         #region Methods
 
         /// <summary>
         /// The host part of the service Uri; null when the instance was built through an internal
         /// constructor.
         /// </summary>
         public string Address { get; }
 
         /// <summary>Retrieves the job and 'prefetch' the download dictionaries.</summary>
         public void Refresh()
         {
             try
             {
                 // The state is reset first, so a successful pass ends at Connected and a failed
                 // pass ends at NoConnection or leaves the exception to the caller.
                 this.ConnectionState = ConnectionState.Unknown;
                 // A server job with an id already in the cache comes back as the cached instance.
                 // A plain reference comparison therefore tells whether this is the job already
                 // known as active.
                 var job = this.GetActiveUpdateJob();
                 if (job != null)
                 {
                     // Apparently an update job is running:
                     // Fire update job started if
                     // - the private processed update-job-cache
                     // - or the ActiveUpdateJob property is not set (null)
                     if (ActiveUpdateJob == null || ActiveUpdateJob != job)
                     {
                         // FireUpdateJobStarted stores the job in ActiveUpdateJob, so a later
                         // Refresh with the same job raises nothing.
                         this.FireUpdateJobStarted(job);
                     }
                 }
 
                 // Covers a job that ended without a JobFinished notification reaching this
                 // instance, such as in manual mode. FireUpdateJobFinished clears ActiveUpdateJob.
                 if (job == null && ActiveUpdateJob != null)
                 {
                     // Apparently no update job was started, but there was one before:
                     // In this case we have to fire update job finished
                     this.FireUpdateJobFinished(ActiveUpdateJob);
                 }
 
                 // Refresh all other jobs (all apart from ActiveUpdateJob).
                 var activeJobs = this.GetActiveJobsFromCache();
                 // The job just fetched is excluded because GetActiveUpdateJob already refreshed
                 // it through the cache. The others are fetched one by one, and their messages are
                 // raised again.
                 this.RefreshUpdateJobs(activeJobs.Where(j => j != job), refreshMessages: true);
                 this.ConnectionState = ConnectionState.Connected;
             }
             catch (Exception ex)
             {
                 // Only these two failures are treated as a lost connection and swallowed; any
                 // other exception leaves Refresh and reaches the caller.
                 if (ex is ServerNotFoundException || ex is InternalServerErrorException)
                 {
                     Logger.Debug(ex.Message, ex);
                     this.ConnectionState = ConnectionState.NoConnection;
                 }
                 else
                 {
                     throw;
                 }
             }
         }
 
         /// <summary>
         /// Set and cleared by FireUpdateJobStarted and FireUpdateJobFinished. Refresh compares it
         /// by reference with the cached job.
         /// </summary>
         public IUpdateJob ActiveUpdateJob { get; set; }
 
         public void Dispose()
         {
             this.Dispose(true);
             GC.SuppressFinalize(this);
         }
 
         public bool IsUploadAvailable()
         {
             // The string is an operation path on the REST service; UpdateClient decides from it
             // whether the service offers that operation.
             return this.UpdateClient.IsOperationAvailable("/ActiveUpdateJob/Packages");
         }
 
         public bool IsPackageProvisioningAvailable()
         {
             return this.UpdateClient.IsOperationAvailable("/Packages");
         }
 
         public bool IsRestartBehaviourAvailable()
         {
             return this.UpdateClient.IsFeatureAvailable("RestartBehaviour");
         }
 
         /// <summary>
         /// The result is the cached instance for the server's active job, refreshed in place, or
         /// null when the server reports none. A missing server sets NoConnection and rethrows.
         /// </summary>
         public IUpdateJob GetActiveUpdateJob()
         {
             try
             {
                 var job = this.UpdateClient.GetUpdateJob();
                 // The server copy is passed as the refresh source, so an existing cache entry
                 // keeps its identity and takes the new values.
                 return this.GetJobFromOrAddToCache(job.Id, job);
             }
             catch (UpdateJobNotFoundException)
             {
                 Logger.Trace("No active update job found");
             }
             catch (ServerNotFoundException ex)
             {
                 Logger.Error("Server is not available", ex);
                 this.ConnectionState = ConnectionState.NoConnection;
                 throw;
             }
 
             return null;
         }
 
         /// <summary>
         /// The three package queries follow one pattern: success sets Connected,
         /// ServerNotFoundException sets NoConnection and is rethrown, and any other exception
         /// passes through without touching the state here.
         /// </summary>
         public ICollection<IPackageIdentifier> GetInstalledPackages()
         {
             try
             {
                 var packages = this.UpdateClient.GetInstalledPackages();
                 this.ConnectionState = ConnectionState.Connected;
                 return packages;
             }
             catch (ServerNotFoundException ex)
             {
                 Logger.Error("Server is not available", ex);
                 this.ConnectionState = ConnectionState.NoConnection;
                 throw;
             }
         }
 
         public ICollection<IPackageIdentifier> GetAvailablePackages()
         {
             try
             {
                 var packages = this.UpdateClient.GetAvailablePackages();
                 this.ConnectionState = ConnectionState.Connected;
                 return packages;
             }
             catch (ServerNotFoundException ex)
             {
                 Logger.Error("Server is not available", ex);
                 this.ConnectionState = ConnectionState.NoConnection;
                 throw;
             }
         }
 
         public ICollection<string> GetSupportedPackageTypes()
         {
             try
             {
                 var packageTypes = this.UpdateClient.GetPackageTypes();
                 this.ConnectionState = ConnectionState.Connected;
                 return packageTypes;
             }
             catch (ServerNotFoundException ex)
             {
                 Logger.Error("Server is not available", ex);
                 this.ConnectionState = ConnectionState.NoConnection;
                 throw;
             }
         }
 
         /// <summary>Gets the status of a job.</summary>
         public IUpdateJob GetUpdateJob(string jobId)
         {
             if (string.IsNullOrWhiteSpace(jobId))
             {
                 throw new ArgumentException("Value cannot be null or whitespace.", nameof(jobId));
             }
 
             var job = this.UpdateClient.GetUpdateJobById(jobId);
             return this.GetJobFromOrAddToCache(jobId, job);
         }
 
         /// <summary>
         /// Each result is swapped for its cached instance, adding unknown jobs to the cache, so
         /// search results share identity with jobs held elsewhere.
         /// </summary>
         public IEnumerable<IUpdateJob> SearchUpdateJobs(string id = default, string state = default, string attributeKey = default, string attributeValue = default)
         {
             var jobs = this.UpdateClient.FindUpdateJob(id, state, attributeKey, attributeValue);
             // Capacity is taken from the server result count, so the list does not grow while it
             // is being filled.
             var findings = new List<IUpdateJob>(jobs.Count);
             foreach (var job in jobs)
             {
                 var enhancedJob = this.GetJobFromOrAddToCache(job.Id, job);
                 findings.Add(enhancedJob);
             }
             return findings;
         }
 
         /// <summary>
         /// Same as SearchUpdateJobs with no filter arguments. The whole server list is merged into
         /// the cache, which grows by every job not seen before.
         /// </summary>
         public IEnumerable<IUpdateJob> GetAllUpdateJobs()
         {
             var jobs = this.UpdateClient.FindUpdateJob();
             var findings = new List<IUpdateJob>(jobs.Count);
             foreach (var job in jobs)
             {
                 var enhancedJob = this.GetJobFromOrAddToCache(job.Id, job);
                 findings.Add(enhancedJob);
             }
             return findings;
         }
 
         /// <summary>Creates a new provisioning job instance.</summary>
         /// <remarks>The job is just created, but not executed.</remarks>
         public IUpdateJob CreatePackageProvisioning(IProvisioningPackageSet packageSet, IEnumerable<ICredential> downloadCredentials)
         {
             var job = this.UpdateClient.CreatePackageProvisioning(packageSet, downloadCredentials);
             return this.GetJobFromOrAddToCache(job.Id, job);
         }
 
         /// <summary>Starts the package provisioning.</summary>
         public IUpdateJob StartPackageProvisioning(IProvisioningPackageSet packageSet, IEnumerable<ICredential> downloadCredentials)
         {
             var job = this.CreatePackageProvisioning(packageSet, downloadCredentials);
             job.Execute();
             return job;
         }
 
         /// <summary>Creates and starts a new update job instance with the given content parameters.</summary>
         public IUpdateJob StartUpdate(IUpdateInstructionSet instructionSet) =>
             this.StartUpdate(instructionSet, downloadCredentials: null);
 
         /// <summary>Creates and starts a new update job instance with the given content parameters.</summary>
         public IUpdateJob StartUpdate(IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials)
         {
             if (instructionSet == null)
             {
                 throw new ArgumentNullException(nameof(instructionSet));
             }
 
             // Goes through CreateUpdate, so the job is cached before Execute runs and
             // notifications about it can find it in UpdateJobs.
             var job = this.CreateUpdate(instructionSet, downloadCredentials);
             job.Execute();
             return job;
         }
 
         /// <summary>Creates a new update job instance with the given content parameters.</summary>
         /// <remarks>The job is just created, but not executed.</remarks>
         public IUpdateJob CreateUpdate(IUpdateInstructionSet instructionSet) =>
             this.CreateUpdate(instructionSet, downloadCredentials: null);
 
         /// <summary>Creates a new update job instance with the given content parameters.</summary>
         /// <remarks>The job is just created, but not executed.</remarks>
         public IUpdateJob CreateUpdate(IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials)
         {
             if (instructionSet == null)
             {
                 throw new ArgumentNullException(nameof(instructionSet));
             }
 
             // The new job is added to the cache right away, so notifications that follow creation
             // can be applied to it.
             var job = this.UpdateClient.CreateUpdateJob(instructionSet, downloadCredentials);
             return this.GetJobFromOrAddToCache(job.Id, job);
         }
 
         /// <summary>Deletes a job from the update service.</summary>
         public void DeleteUpdateJob(string jobId)
         {
             if (jobId == null)
             {
                 throw new ArgumentNullException(nameof(jobId));
             }
 
             // Only the server is called; the cached entry stays in UpdateJobs. It is removed
             // later if a refresh of that job gets UpdateJobNotFoundException.
             this.UpdateClient.DeleteUpdateJobById(jobId);
         }
 
         /// <summary>
         /// A server string that cannot be turned into a service Uri is reported as
         /// ArgumentException. An unreachable server is reported by returning false.
         /// </summary>
         public static bool Probe(string server)
         {
             if (string.IsNullOrWhiteSpace(server))
             {
                 throw new ArgumentException("Value cannot be null or whitespace.", nameof(server));
             }
 
             if (!server.TryCreateUpdateServiceUrl(out var uri))
             {
                 throw new ArgumentException("Given URI is in wrong format or invalid", nameof(server));
             }
 
             return Probe(new UpdateJobClient(uri));
         }
 
         public static void Probe(string server, Action<bool> callback)
         {
             if (string.IsNullOrWhiteSpace(server))
             {
                 throw new ArgumentException("Value cannot be null or whitespace.", nameof(server));
             }
 
             if (callback == null)
             {
                 throw new ArgumentNullException(nameof(callback));
             }
 
             if (!server.TryCreateUpdateServiceUrl(out var uri))
             {
                 throw new ArgumentException("Given URI is in wrong format or invalid", nameof(server));
             }
 
             var client = new UpdateJobClient(uri);
             // The method returns at once. Probe(IUpdateJobClient) catches every exception, so
             // task.Result yields true or false and the callback runs from a continuation once the
             // probe finishes.
             Task.Run(() => Probe(client))
                 .ContinueWith(task => callback.Invoke(task.Result));
         }
 
         /// <summary>
         /// Unlike the synchronous version, a not-found job is logged as an error, and
         /// ServerNotFoundException is not caught, so it reaches the caller without this method
         /// changing ConnectionState.
         /// </summary>
         public async Task<IUpdateJob> GetActiveUpdateJobAsync()
         {
             try
             {
                 var job = await this.UpdateClient.GetUpdateJobAsync();
                 return this.GetJobFromOrAddToCache(job.Id, job);
             }
             catch (UpdateJobNotFoundException ex)
             {
                 Logger.Error("No active update job found", ex);
             }
 
             return null;
         }
 
         /// <summary>
         /// Any successful package-type request counts as reachable. Every exception becomes false;
         /// only unexpected ones are logged.
         /// </summary>
         internal static bool Probe(IUpdateJobClient client)
         {
             try
             {
                 client.GetPackageTypes();
                 return true;
             }
             catch (ServerNotFoundException)
             {
                 return false;
             }
             catch (Exception ex)
             {
                 Logger.Error("Unknown probe error.", ex);
                 return false;
             }
         }
 
         /// <summary>
         /// Copies server values onto a cached job in place, so handlers attached to the cached
         /// object see the changes. A target that is not an UpdateJob is left alone silently, even
         /// before the null check on source.
         /// </summary>
         internal static void RefreshUpdateJob(IUpdateJob target, IUpdateJob source)
         {
             var targetJob = target as UpdateJob;
             if (targetJob == null)
             {
                 return;
             }
 
             if (source == null)
             {
                 throw new ArgumentNullException(nameof(source));
             }
 
             Logger.Debug("Refreshing update job '{0}'", target.Id);
 
             // setting job properties
             targetJob.State = source.State;
             // Job-level properties are copied unconditionally. Action-level changes below go
             // through setters on UpdateJob, which apply them per action id.
             targetJob.IsActive = source.IsActive;
             targetJob.IsExecuting = source.IsExecuting;
             targetJob.IsForcedStartRequested = source.IsForcedStartRequested;
             targetJob.IsCancellationRequested = source.IsCancellationRequested;
             targetJob.CloseDate = source.CloseDate;
             targetJob.CreationDate = source.CreationDate;
 
             // setting action properties
             if (targetJob.Actions.Count != source.Actions.Count)
             {
                 // A count mismatch is only logged. Actions that exist only on the server are not
                 // added, and cached actions missing from the server keep their old values.
                 Logger.Warn("The number of actions in cache and in retrieved update job are not equal! Cache: {0}, Retrieved: {1}", targetJob.Actions.Count, source.Actions.Count);
             }
 
             foreach (var targetAction in targetJob.Actions)
             {
                 // Actions are matched by id ignoring case, whereas the job cache itself compares
                 // ids case-sensitively.
                 var sourceAction = source.Actions.FirstOrDefault(a =>
                     a.Id.Equals(targetAction.Id, StringComparison.OrdinalIgnoreCase));
                 if (sourceAction != null)
                 {
                     RefreshUpdateJobAction(targetJob, targetAction, sourceAction);
                 }
                 else
                 {
                     Logger.Warn("Could not find action '{0}' in source list!", targetAction.Id);
                 }
             }
         }
 
         /// <summary>
         /// Only values that differ are written, so SetActionState and SetActionDownloadProgress
         /// run only for a real change.
         /// </summary>
         internal static void RefreshUpdateJobAction(UpdateJob targetJob, IUpdateJobAction target, IUpdateJobAction source)
         {
             if (target.State != source.State)
             {
                 targetJob.SetActionState(target.Id, source.State);
             }
 
             // Example: cached progress 50 of 100 bytes and server progress 60 of 100 bytes
             // differ, so the server value is written; both null counts as equal and is skipped.
             if (!IsDownloadProgressEqual(target.DownloadProgress, source.DownloadProgress))
             {
                 targetJob.SetActionDownloadProgress(target.Id, source.DownloadProgress);
             }
         }
 
         /// <summary>
         /// Looks the id up in the cache first and fetches from the server only on a miss. Used by
         /// the JobStarted and JobFinished handlers, which must work even for jobs this client
         /// never saw.
         /// </summary>
         internal IUpdateJob GetOrCreateUpdateJob(string jobId)
         {
             try
             {
                 // The upgradeable read lock admits one thread at a time, so two handlers cannot
                 // both miss and both fetch the same id.
                 this.updateJobLock.EnterUpgradeableReadLock();
                 if (this.UpdateJobs.TryGetValue(jobId, out var job))
                 {
                     Logger.Debug("Found job '{0}' in cache.", jobId);
                     return job;
                 }
 
                 this.updateJobLock.EnterWriteLock();
                 try
                 {
                     Logger.Debug("Could not find job '{0}' in cache. Retrieve job from service...", jobId);
                     // GetUpdateJob adds the job through GetJobFromOrAddToCache, which re-enters
                     // updateJobLock on this thread while the write lock is held.
                     job = this.GetUpdateJob(jobId);
                     Logger.Debug("...retrieved job '{0}' from service and added to local cache.", jobId);
                     return job;
                 }
                 finally
                 {
                     this.updateJobLock.ExitWriteLock();
                 }
             }
             finally
             {
                 this.updateJobLock.ExitUpgradeableReadLock();
             }
         }
 
         /// <summary>
         /// Jobs are processed one at a time with a server request each. Only
         /// UpdateJobNotFoundException is handled per job; any other exception stops the loop and
         /// reaches the caller.
         /// </summary>
         internal void RefreshUpdateJobs(IEnumerable<IUpdateJob> jobsToUpdate, bool refreshMessages)
         {
             foreach (var job in jobsToUpdate)
             {
                 var jobId = job.Id;
                 try
                 {
                     var updatedJob = this.UpdateClient.GetUpdateJobById(jobId);
                     RefreshUpdateJob(job, updatedJob);
                     // When enabled, every message the job returns for the current UI culture is
                     // raised again through FireMessageAdded, so subscribers may see messages they
                     // already received.
                     if (refreshMessages)
                     {
                         var cachedJobWithMessages = job as UpdateJob;
                         if (cachedJobWithMessages != null)
                         {
                             // Add all messages to to UpdateJob
                             var messages = job.GetMessages(CultureInfo.CurrentCulture);
                             foreach (var message in messages)
                             {
                                 cachedJobWithMessages.FireMessageAdded(message);
                             }
                         }
                     }
                 }
                 catch (UpdateJobNotFoundException ex)
                 {
                     Logger.Debug(ex.Message, ex);
                     // A job the server no longer knows is dropped from the cache, so later
                     // refreshes and notifications for it stop. The lookup and removal happen
                     // under the upgradeable lock, so a concurrent removal cannot interfere.
                     this.updateJobLock.EnterUpgradeableReadLock();
                     try
                     {
                         if (this.UpdateJobs.TryGetValue(jobId, out var cachedJob))
                         {
                             this.updateJobLock.EnterWriteLock();
                             try
                             {
                                 if (this.UpdateJobs.Remove(jobId))
                                 {
                                     Logger.Info("Update job '{0}' was not found. Removed job from cache.", cachedJob.Id);
                                 }
                             }
                             finally
                             {
                                 this.updateJobLock.ExitWriteLock();
                             }
                         }
                     }
                     finally
                     {
                         this.updateJobLock.ExitUpgradeableReadLock();
                     }
                 }
             }
         }
 
         /// <summary>
         /// Detaches notification handlers and disconnects before disposing the notification client
         /// and clearing it. Then it detaches from UpdateClient and disposes that too if it
         /// implements IDisposable. A second call does nothing because disposed is already true.
         /// </summary>
         protected virtual void Dispose(bool disposing)
         {
             if (!this.disposed && disposing)
             {
                 this.UnsubscribeNotifications();
                 this.UpdateNotificationApi.Dispose();
                 this.UpdateNotificationApi = null;
                 this.UpdateClient.RequestFailed -= this.OnRequestFailed;
                 this.UpdateClient.RequestSucceeded -= this.OnRequestSucceeded;
                 this.UpdateClient.FeatureMissing -= this.OnFeatureMissing;
 
                 (this.UpdateClient as IDisposable)?.Dispose();
             }
             // The flag is set even when disposing is false, so a later Dispose(true) will skip
             // the cleanup.
             this.disposed = true;
         }
 
         protected virtual void FireUpdateJobDeleted(string jobId)
         {
             this.UpdateJobDeleted?.Invoke(this, new UpdateJobDeletedEventArgs(jobId));
         }
 
         protected virtual void FireUpdateJobFinished(IUpdateJob job)
         {
             // ActiveUpdateJob is cleared before the event is raised, so handlers already see no
             // active job.
             this.ActiveUpdateJob = null;
             this.UpdateJobFinished?.Invoke(this, new UpdateJobEventArgs(job));
         }
 
         protected virtual void FireUpdateJobStarted(IUpdateJob job)
         {
             // ActiveUpdateJob is set before the event is raised, so handlers can read it.
             this.ActiveUpdateJob = job;
             this.UpdateJobStarted?.Invoke(this, new UpdateJobEventArgs(job));
         }
 
         /// <summary>
         /// Plugged into ServicePointManager by the static constructor and exposed through
         /// Callback. The decision itself is made by
         /// CertificateValidation.ValidateServerCertificate.
         /// </summary>
         private static bool CertificateValidationCallback(
             object sender,
             X509Certificate certificate,
             X509Chain chain,
             SslPolicyErrors errors)
         {
             return CertificateValidation.ValidateServerCertificate(sender, certificate, chain, errors);
         }
 
         /// <summary>
         /// Null-safe comparison of DownloadedBytes and TotalBytes. Null versus non-null in either
         /// order is unequal; once both are checked as non-null, the byte counts decide.
         /// </summary>
         private static bool IsDownloadProgressEqual(IUpdateDownloadProgress progress1, IUpdateDownloadProgress progress2)
         {
             if (progress1 == null && progress2 == null)
             {
                 return true;
             }
 
             if (progress1 != null && progress2 == null)
             {
                 return false;
             }
 
             if (progress1 == null)
             {
                 return false;
             }
 
             return progress1.DownloadedBytes == progress2.DownloadedBytes && progress1.TotalBytes == progress2.TotalBytes;
         }
 
         /// <summary>
         /// Returns only jobs whose IsActive is true. The array snapshot lets callers make network
         /// calls without holding the read lock.
         /// </summary>
         private IUpdateJob[] GetActiveJobsFromCache()
         {
             this.updateJobLock.EnterReadLock();
             try
             {
                 // HACK: Convert to array because we don't wanna copy the entire Dictionary into yet another Array just because we want to reference the values.
                 return this.UpdateJobs.Values.Where(j => j.IsActive).ToArray();
             }
             finally
             {
                 this.updateJobLock.ExitReadLock();
             }
         }
 
         /// <summary>
         /// Central point that keeps one object per job id. On a hit, the fresh server data is
         /// copied onto the cached object, the cached object is returned, and the argument is
         /// discarded. On a miss, the argument itself is stored and returned.
         /// </summary>
         private IUpdateJob GetJobFromOrAddToCache(string jobId, IUpdateJob job)
         {
             this.updateJobLock.EnterUpgradeableReadLock();
             try
             {
                 if (this.UpdateJobs.TryGetValue(jobId, out var refreshed))
                 {
                     // Refresh the job properties, keep the same reference
                     RefreshUpdateJob(refreshed, job);
                     return refreshed;
                 }
                 // The upgradeable lock held since the lookup keeps any other writer out, so Add
                 // cannot hit a duplicate key added in between.
                 this.updateJobLock.EnterWriteLock();
                 try
                 {
                     this.UpdateJobs.Add(jobId, job);
                     Logger.Debug("Adding update job {0} to cache", jobId);
                     return job;
                 }
                 finally
                 {
                     this.updateJobLock.ExitWriteLock();
                 }
             }
             finally
             {
                 this.updateJobLock.ExitUpgradeableReadLock();
             }
         }
 
         /// <summary>
         /// Mirrors the notification channel's state. On every switch to Connected, all active
         /// cached jobs are pulled from the server with their messages.
         /// </summary>
         private void OnConnectionStateChanged(object sender, EventArgs args)
         {
             this.ConnectionState = this.UpdateNotificationApi.ConnectionState;
             if (this.ConnectionState == ConnectionState.Connected)
             {
                 var refreshJobs = this.GetActiveJobsFromCache();
                 this.RefreshUpdateJobs(refreshJobs, refreshMessages: true);
             }
         }
 
         /// <summary>
         /// Forwards UpdateClient's missing-feature reports with this service as sender.
         /// </summary>
         private void OnFeatureMissing(object sender, MissingFeatureEventArgs e)
         {
             this.FeatureMissing?.Invoke(this, e);
         }
 
         /// <summary>
         /// Like the other job handlers below, this one applies a notification only to a job
         /// already in the cache and of type UpdateJob; notifications for unknown jobs are dropped
         /// after a trace log.
         /// </summary>
         private void OnJobActionDownloadProgressChanged(object sender, JobActionDownloadProgressEventArgs args)
         {
             Logger.Trace("Received JobActionDownloadProgressChanged event for job '{0}' and action '{1}'. Progress is '{2}'",
                 args.JobId, args.ActionId, args.DownloadProgress);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 Logger.Debug("Setting download progress for job '{0}' and action '{1}'", args.JobId, args.ActionId);
                 (job as UpdateJob)?.SetActionDownloadProgress(args.ActionId, args.DownloadProgress);
             }
         }
 
         private void OnJobActionExecutingProgressChanged(object sender, JobActionUpdateProgressEventArgs args)
         {
             Logger.Trace("Received JobActionExecutingProgressChanged event for job '{0}' and action '{1}'. Progress is '{2}'",
                 args.JobId, args.ActionId, args.Progress);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 Logger.Debug("Setting executing progress for job '{0}' and action '{1}'", args.JobId, args.ActionId);
                 (job as UpdateJob)?.SetActionExecutingProgress(args.ActionId, args.Progress);
             }
         }
 
         private void OnJobActionStateChanged(object sender, JobActionStateEventArgs args)
         {
             Logger.Trace("Received JobActionStateChanged event for job '{0}' and action '{1}'. New state is '{2}'",
                 args.JobId, args.ActionId, args.ActionState);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 Logger.Debug("Setting state for job '{0}' and action '{1}'", args.JobId, args.ActionId);
                 (job as UpdateJob)?.SetActionState(args.ActionId, args.ActionState);
             }
         }
 
         /// <summary>
         /// The flag is only ever set to true here; clearing it happens only when RefreshUpdateJob
         /// copies the server value.
         /// </summary>
         private void OnJobCancellationRequested(object sender, JobEventArgs args)
         {
             Logger.Trace("Received JobCancellationRequested event for job '{0}'", args.JobId);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 var updateJob = job as UpdateJob;
                 if (updateJob != null)
                 {
                     Logger.Debug("Cancellation for job '{0}' was requested.", args.JobId);
                     updateJob.IsCancellationRequested = true;
                 }
             }
         }
 
         private void OnJobForcedStartRequested(object sender, JobEventArgs args)
         {
             Logger.Trace("Received JobForcedStartRequested event for job '{0}'", args.JobId);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 var updateJob = job as UpdateJob;
                 if (updateJob != null)
                 {
                     Logger.Debug("Forced start for job '{0}' was requested.", args.JobId);
                     updateJob.IsForcedStartRequested = true;
                 }
             }
         }
 
         /// <summary>
         /// Rather than patching one flag, every active cached job is fetched again, without
         /// re-raising messages. The snapshot is taken before the refresh, so a job that has just
         /// become inactive is still included.
         /// </summary>
         private void OnJobIsActiveChanged(object sender, JobEventArgs args)
         {
             Logger.Trace("Received JobIsActiveChanged event for job '{0}'.", args.JobId);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 // Change of this property in the server must come along with an update of the job properties:
                 // - IsExecuting
                 // - Actions / Messages
                 if (job is UpdateJob)
                 {
                     this.RefreshUpdateJobs(this.GetActiveJobsFromCache(), refreshMessages: false);
                 }
             }
         }
 
         /// <summary>
         /// Unlike OnJobIsActiveChanged, the new value comes straight from the notification and no
         /// server request is made.
         /// </summary>
         private void OnJobIsExecutingChanged(object sender, JobExecutingEventArgs args)
         {
             Logger.Trace("Received JobIsExecutingChanged event for job '{0}'.", args.JobId);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 var updateJob = job as UpdateJob;
                 if (updateJob != null)
                 {
                     Logger.Debug("Execution state for job '{0}' was changed.", args.JobId);
                     updateJob.IsExecuting = args.IsExecuting;
                 }
             }
         }
 
         /// <summary>
         /// The message from the notification is passed to the cached job, which raises it to its
         /// own subscribers.
         /// </summary>
         private void OnJobMessageAdded(object sender, JobMessageEventArgs args)
         {
             Logger.Trace("Received JobMessageAdded event for job '{0}'", args.JobId);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 (job as UpdateJob)?.FireMessageAdded(args.UpdateMessage);
             }
         }
 
         private void OnJobStateChanged(object sender, JobStateEventArgs args)
         {
             Logger.Trace("Received JobStateChanged event for job '{0}'. New state is '{1}'", args.JobId, args.State);
             if (this.TryGetUpdateJob(args.JobId, out var job))
             {
                 var updateJob = job as UpdateJob;
                 if (updateJob != null)
                 {
                     updateJob.State = args.State;
                 }
             }
         }
 
         /// <summary>
         /// A missing server means NoConnection; any other request failure only makes the state
         /// Unknown, since the server did answer.
         /// </summary>
         private void OnRequestFailed(object sender, RequestFailedEventArgs args)
         {
             this.ConnectionState = args.Error is ServerNotFoundException ? ConnectionState.NoConnection : ConnectionState.Unknown;
         }
 
         /// <summary>
         /// Every successful REST call marks the service as Connected, including calls made inside
         /// Refresh and the package queries.
         /// </summary>
         private void OnRequestSucceeded(object sender, RequestSucceededEventArgs args)
         {
             this.ConnectionState = ConnectionState.Connected;
         }
 
         /// <summary>
         /// Only the event is raised; the deleted job stays in UpdateJobs until a refresh finds it
         /// gone.
         /// </summary>
         private void OnUpdateJobDeleted(object sender, JobEventArgs args)
         {
             Logger.Trace("Received job deleted event for job '{0}'.", args.JobId);
             this.FireUpdateJobDeleted(args.JobId);
         }
 
         /// <summary>
         /// Uses GetOrCreateUpdateJob, so a finish notification for an uncached job still fetches
         /// and caches it before FireUpdateJobFinished runs.
         /// </summary>
         private void OnUpdateJobFinished(object sender, JobEventArgs args)
         {
             Logger.Trace("Received JobFinished event for job '{0}'.", args.JobId);
             var job = this.GetOrCreateUpdateJob(args.JobId);
             if (job != null)
             {
                 Logger.Debug("Job '{0}' was finished.", args.JobId);
                 this.FireUpdateJobFinished(job);
             }
             else
             {
                 Logger.Warn("Could not get job instance for job '{0}'", args.JobId);
             }
         }
 
         /// <summary>
         /// Same path as OnUpdateJobFinished, and ActiveUpdateJob ends up set to the cached
         /// instance.
         /// </summary>
         private void OnUpdateJobStarted(object sender, JobEventArgs args)
         {
             Logger.Trace("Received JobStarted event for job '{0}'.", args.JobId);
             var job = this.GetOrCreateUpdateJob(args.JobId);
             if (job != null)
             {
                 Logger.Debug("Job '{0}' was started.", args.JobId);
                 this.FireUpdateJobStarted(job);
             }
             else
             {
                 Logger.Warn("Could not get job instance for job '{0}'", args.JobId);
             }
         }
 
         /// <summary>
         /// Attaches one handler per notification type and then connects. Callers must pair it with
         /// UnsubscribeNotifications, since calling it twice attaches every handler twice.
         /// </summary>
         private void SubscribeNotifications()
         {
             this.UpdateNotificationApi.JobStateChanged += this.OnJobStateChanged;
             this.UpdateNotificationApi.JobActionStateChanged += this.OnJobActionStateChanged;
             this.UpdateNotificationApi.JobActionDownloadProgressChanged += this.OnJobActionDownloadProgressChanged;
             this.UpdateNotificationApi.JobActionExecutingProgressChanged += this.OnJobActionExecutingProgressChanged;
             this.UpdateNotificationApi.JobMessageAdded += this.OnJobMessageAdded;
             this.UpdateNotificationApi.JobCancellationRequested += this.OnJobCancellationRequested;
             this.UpdateNotificationApi.JobForcedStartRequested += this.OnJobForcedStartRequested;
             this.UpdateNotificationApi.JobIsExecutingChanged += this.OnJobIsExecutingChanged;
             this.UpdateNotificationApi.JobIsActiveChanged += this.OnJobIsActiveChanged;
             this.UpdateNotificationApi.JobStarted += this.OnUpdateJobStarted;
             this.UpdateNotificationApi.JobFinished += this.OnUpdateJobFinished;
             this.UpdateNotificationApi.JobDeleted += this.OnUpdateJobDeleted;
 
             // The current channel state is copied before the change handler is attached and
             // before Connect. State changes caused by Connect then arrive through
             // OnConnectionStateChanged.
             this.ConnectionState = this.UpdateNotificationApi.ConnectionState;
             this.UpdateNotificationApi.ConnectionStateChanged += this.OnConnectionStateChanged;
 
             this.UpdateNotificationApi.Connect();
         }
 
         /// <summary>
         /// Read-only cache lookup under the shared read lock, so several notification handlers can
         /// look up jobs at the same time. job is null when the result is false.
         /// </summary>
         private bool TryGetUpdateJob(string jobId, out IUpdateJob job)
         {
             this.updateJobLock.EnterReadLock();
             try
             {
                 if (this.UpdateJobs.TryGetValue(jobId, out job))
                 {
                     Logger.Trace("Found job '{0}' in cache!", job.Id);
                     return true;
                 }
                 Logger.Trace("Could NOT find job '{0}' in cache!", jobId);
                 return false;
             }
             finally
             {
                 this.updateJobLock.ExitReadLock();
             }
         }
 
         /// <summary>
         /// Detaches every handler that SubscribeNotifications attached, including the
         /// connection-state handler. Disconnect therefore runs last, and the state change it
         /// causes does not reach ConnectionState.
         /// </summary>
         private void UnsubscribeNotifications()
         {
             this.UpdateNotificationApi.JobStateChanged -= this.OnJobStateChanged;
             this.UpdateNotificationApi.JobActionStateChanged -= this.OnJobActionStateChanged;
             this.UpdateNotificationApi.JobActionDownloadProgressChanged -= this.OnJobActionDownloadProgressChanged;
             this.UpdateNotificationApi.JobActionExecutingProgressChanged -= this.OnJobActionExecutingProgressChanged;
             this.UpdateNotificationApi.JobMessageAdded -= this.OnJobMessageAdded;
             this.UpdateNotificationApi.JobCancellationRequested -= this.OnJobCancellationRequested;
             this.UpdateNotificationApi.JobForcedStartRequested -= this.OnJobForcedStartRequested;
             this.UpdateNotificationApi.JobIsExecutingChanged -= this.OnJobIsExecutingChanged;
             this.UpdateNotificationApi.JobIsActiveChanged -= this.OnJobIsActiveChanged;
             this.UpdateNotificationApi.JobStarted -= this.OnUpdateJobStarted;
             this.UpdateNotificationApi.JobFinished -= this.OnUpdateJobFinished;
             this.UpdateNotificationApi.JobDeleted -= this.OnUpdateJobDeleted;
             this.UpdateNotificationApi.ConnectionStateChanged -= this.OnConnectionStateChanged;
 
             this.UpdateNotificationApi.Disconnect();
         }
 
         /// <summary>
         /// Passes straight through to UpdateClient without touching ConnectionState here; the
         /// request events still update it.
         /// </summary>
         public IList<ServiceFeature> GetServiceFeatures()
         {
             return this.UpdateClient.GetServiceFeatures();
         }
 
         #endregion Methods
     }
 }
