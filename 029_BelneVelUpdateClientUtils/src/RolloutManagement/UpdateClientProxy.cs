using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.Update.Client;
using BelneVel.Update.Core;
using BelneVel.Update.Core.Credentials;
using BelneVel.Update.Core.Packages;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// Wraps an update client so that calls made while it is disconnected or disposed return null,
    /// false or a neutral value instead of failing, and re-raises the inner events with itself as
    /// sender.
    /// </summary>
    internal class UpdateClientProxy : IUpdateClient, IDisposable
    {
        private readonly IUpdateClient instance;

        private readonly object accessLock = new object();
        private CancellationTokenSource cancellationTokenSource;
        private bool disposed;

        private Task refreshConnectionTask;

        /// <inheritdoc />
        /// <summary>
        /// Occurs when the client connection state changes.
        /// </summary>
        public event EventHandler ConnectionStateChanged;

        /// <summary>
        /// Occurs when the connection to a target is attempted to use an unsupported feature.
        /// </summary>
        public event EventHandler<MissingFeatureEventArgs> FeatureMissing;

        /// <inheritdoc />
        /// <summary>
        ///  Occurs when an update job is deleted by the server application.
        /// </summary>
        public event EventHandler<UpdateJobDeletedEventArgs> UpdateJobDeleted;

        /// <inheritdoc />
        /// <summary>
        ///  Occurs when an update job has completed.
        /// </summary>
        public event EventHandler<UpdateJobEventArgs> UpdateJobFinished;
        /// <inheritdoc />
        /// <summary>
        /// Occurs when an update job is starting.
        /// </summary>
        public event EventHandler<UpdateJobEventArgs> UpdateJobStarted;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateClientProxy"/> class.
        /// </summary>
        /// <param name="updateClient"> The update client.</param>
        /// <exception cref="ArgumentNullException"> If <paramref name="updateClient"/> is null.</exception>
        public UpdateClientProxy([NotNull] IUpdateClient updateClient)
        {
            // The proxy subscribes to the inner client's events. Dispose removes these handlers
            // but does not dispose the inner client.
            this.instance = updateClient ?? throw new ArgumentNullException(nameof(updateClient));
            this.cancellationTokenSource = new CancellationTokenSource();

            this.instance.ConnectionStateChanged += OnConnectionStateChanged;
            this.instance.FeatureMissing += OnFeatureMissing;
            this.instance.UpdateJobStarted += OnUpdateJobStarted;
            this.instance.UpdateJobFinished += OnUpdateJobFinished;
            this.instance.UpdateJobDeleted += OnUpdateJobDeleted;
        }

        /// <inheritdoc />
        /// <summary>
        /// Get the base address of the connected service api e.g. https://yourbox/api/v1
        /// </summary>
        public string Address
        {
            get
            {
                // Every member checks connectivity first. While the client is not connected, even
                // read-only values such as the address come back as null.
                if (!IsAccessible())
                {
                    return null;
                }

                return this.instance.Address;
            }
        }

        /// <inheritdoc />
        /// <summary>
        ///  Gets the client connection state.
        /// </summary>
        ///  <remarks>
        /// To retrieve the current connection state the <see cref="IUpdateClient.Refresh" /> method should
        /// be called first to obtain current data.
        /// </remarks>
        public ConnectionState ConnectionState
        {
            get
            {
                if (!IsAccessible())
                {
                    // Unknown is reported while the client is disconnected or disposed, instead of
                    // the inner state.
                    return ConnectionState.Unknown;
                }

                return this.instance.ConnectionState;
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets or sets the current refresh mode of the client
        /// </summary>
        public RefreshMode RefreshMode
        {
            get
            {
                if (!IsAccessible())
                {
                    // While the client is not accessible, None is reported, and setting the mode
                    // is silently ignored.
                    return RefreshMode.None;
                }

                return this.instance.RefreshMode;
            }
            set
            { 
                if (IsAccessible())
                {
                    this.instance.RefreshMode = value;
                }
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Creates a new package provisioning job for the specified package set without
        /// starting the job, i.e. updating the system.
        /// </summary>
        /// <param name="packageSet"> The packages to deploy.</param>
        /// <param name="downloadCredentials"> Download credentials provided by the caller.</param>
        /// <returns>
        /// The new provisioning job.
        /// </returns>
        public IUpdateJob CreatePackageProvisioning(
            IProvisioningPackageSet packageSet,
            IEnumerable<ICredential> downloadCredentials)
        {
            // A null result means either that the client was not accessible or that the inner
            // client returned null. Callers cannot tell these apart.
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.CreatePackageProvisioning(packageSet, downloadCredentials);
        }

        /// <inheritdoc />
        /// <summary>
        /// Creates a new (firmware) update job for the specified update instructions with using
        /// download credentials.
        /// </summary>
        /// <param name="instructionSet"> The update instructions.</param>
        /// <param name="downloadCredentials"> Download credentials provided by the caller.</param>
        /// <returns>
        /// The new update job.
        /// </returns>
        public IUpdateJob CreateUpdate(IUpdateInstructionSet instructionSet, IEnumerable<ICredential>
            downloadCredentials)
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.CreateUpdate(instructionSet, downloadCredentials);
        }

        /// <inheritdoc />
        /// <summary>
        /// Creates a new (firmware) update job for the specified update instructions without
        /// starting the job, i.e. updating the system.
        /// </summary>
        /// <param name="instructionSet">The update instructions.</param>
        /// <returns>
        /// The new update job.
        /// </returns>
        public IUpdateJob CreateUpdate(IUpdateInstructionSet instructionSet)
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.CreateUpdate(instructionSet);
        }

        /// <inheritdoc />
        /// <summary>
        /// Delete the update job. The job must not be active, i.e. not started or do not being
        /// queued.
        /// </summary>
        /// <param name="jobId">The update job to delete.</param>
        public void DeleteUpdateJob(string jobId)
        {
            // Deletion is silently skipped while the client is disconnected.
            if (IsAccessible())
            {
                this.instance.DeleteUpdateJob(jobId);
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Disposes everything associated to the <see cref="IUpdateClient"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the active update job of the current host environment. If no update job is
        /// available <see langword="null" /> is returned.
        /// </summary>
        /// <returns>
        /// The first active update job or <see langword="null" />.
        /// </returns>
        public IUpdateJob GetActiveUpdateJob()
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.GetActiveUpdateJob();
        }

        /// <inheritdoc />
        /// <summary>
        /// Get all update jobs of the current host environment. If no update job is available
        /// <see langword="null" /> is returned.
        /// </summary>
        /// <returns>
        /// All <see cref="IUpdateJob" /> instances or <see langword="null" />.
        /// </returns>
        public IEnumerable<IUpdateJob> GetAllUpdateJobs()
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.GetAllUpdateJobs();
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the list of available package identifiers.
        /// </summary>
        /// <returns>
        /// The list of available packages.
        /// </returns>
        public ICollection<IPackageIdentifier> GetAvailablePackages()
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.GetAvailablePackages();
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the list of currently installed package identifiers.
        /// </summary>
        /// <returns>
        /// The list of available packages.
        /// </returns>
        public ICollection<IPackageIdentifier> GetInstalledPackages()
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.GetInstalledPackages();
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the names of package types that are supported by the LANDALIA Update
        /// framework.
        /// </summary>
        /// <returns>
        /// The list of supported package types.
        /// </returns>
        public ICollection<string> GetSupportedPackageTypes()
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.GetSupportedPackageTypes();
        }

        /// <inheritdoc />
        /// <summary>
        /// Returns the update job with the specified id or <see langword="null" /> if a job
        /// with the given id does not exist.
        /// </summary>
        /// <param name="jobId">The requested update job id</param>
        /// <returns>
        /// The update job or <see langword="null" />.
        /// </returns>
        public IUpdateJob GetUpdateJob(string jobId)
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.GetUpdateJob(jobId);
        }

        /// <inheritdoc />
        /// <summary>
        /// Queries the system if package provisioning is available.
        /// </summary>
        /// <returns>
        ///   <see langword="true" /> if provisioning is available; otherwise,
        ///   <see langword="false" />.
        /// </returns>
        public bool IsPackageProvisioningAvailable()
        {
            // Short-circuit evaluation: the inner client is not queried at all when it is not
            // accessible.
            return IsAccessible() && this.instance.IsPackageProvisioningAvailable();
        }

        /// <inheritdoc />
        /// <summary>
        /// Queries the system if launch restarts the application and the robot controller after
        /// the update is complete.
        /// </summary>
        /// <returns>
        ///    <see langword="true" /> if restart of application and robot control runtime are
        ///    performed after update; otherwise, <see langword="false" />.
        /// </returns>
        public bool IsRestartBehaviourAvailable()
        {
            return IsAccessible() && this.instance.IsRestartBehaviourAvailable();
        }

        /// <inheritdoc />
        /// <summary>
        /// Queries the system if upload functionality is available. Typically upload only is
        /// available in simulation environments.
        /// </summary>
        /// <returns>
        /// Returns <see langword="true" /> if upload is available; otherwise,
        /// <see langword="false" />
        /// </returns>
        public bool IsUploadAvailable()
        {
            return IsAccessible() && this.instance.IsUploadAvailable();
        }

        /// <inheritdoc />
        /// <summary>
        /// Updates the client if a provided refresh mode is registered 
        /// </summary>
        public void Refresh()
        {
            // The inner refresh is not called directly. It goes through RefreshConnection, which
            // prevents overlapping refreshes and can be cancelled.
            RefreshConnection();
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets all update job IDs, that match a search criteria. The resulting jobs must match
        /// all search criteria. If all search parameters are null, the method will return all
        /// update jobs. The results will be sorted my most recent update time. Among update jobs
        /// in the same state, the one with the most recent state transition comes first.
        /// </summary>
        /// <param name="id">
        /// <para>
        /// The optional update job ID. This string takes the form of a regular
        /// expression that is matched against update job IDs. The method will return a
        /// collection of update jobs, whose IDs match this expression.
        /// </para>
        /// <para>
        /// The regex supports three special characters: "?" matches zero or one
        /// arbitrary characters. "*" matches zero or more arbitrary characters and "|"
        /// acts as an OR operator.
        /// </para>
        /// <para>
        /// The characters " \ / : * ? " &lt; &gt; | are considered illegal within regular
        /// expressions, e.g. %%\&quot;::?:*?|%%.
        /// </para>
        /// </param>
        /// <param name="state">
        /// The optional exact update job state or <see langword="null" /> to match all job
        /// states.
        /// </param>
        /// <param name="attributeKey">
        /// The optional attribute key or <see langword="null" /> to match all attributes.
        /// </param>
        /// <param name="attributeValue">
        /// The optional regular expression an attribute value must match or
        /// <see langword="null" /> to match all values. This string takes the form of a
        /// regular expression that is matched against update job IDs. The method will
        /// return a collection of update jobs, for which attribute value match this
        /// expression.
        /// </param>
        /// <returns>
        /// A collection of update jobs, which match all search criteria.
        /// </returns>
        public IEnumerable<IUpdateJob> SearchUpdateJobs(
            string id = null,
            string state = null,
            string attributeKey = null,
            string attributeValue = null)
        {
            // Returns null rather than an empty sequence while the client is not accessible.
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.SearchUpdateJobs(id, state, attributeKey, attributeValue);
        }

        /// <inheritdoc />
        /// <summary>
        /// Starts a package provision immediately for the specified package set using download
        /// credentials.
        /// </summary>
        /// <param name="packageSet">
        /// The package set to deploy.
        /// </param>
        /// <param name="downloadCredentials">
        /// Download credentials provided by the caller.
        /// </param>
        /// <returns>
        /// The started update job.
        /// </returns>
        public IUpdateJob StartPackageProvisioning(IProvisioningPackageSet packageSet, IEnumerable<ICredential> downloadCredentials)
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.StartPackageProvisioning(packageSet, downloadCredentials);
        }

        /// <inheritdoc />
        /// <summary>
        /// Starts an update immediately for the specified update instruction set using download
        /// credentials.
        /// </summary>
        /// <param name="instructionSet">
        /// The update instructions.
        /// </param>
        /// <param name="downloadCredentials">
        /// Download credentials provided by the caller.
        /// </param>
        /// <returns>
        /// The started update job.
        /// </returns>
        public IUpdateJob StartUpdate(IUpdateInstructionSet instructionSet, IEnumerable<ICredential> downloadCredentials)
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.StartUpdate(instructionSet, downloadCredentials);
        }

        /// <inheritdoc />
        /// <summary>
        /// Starts an update immediately for the specified update instruction set.
        /// </summary>
        /// <param name="instructionSet">
        /// The update instructions.
        /// </param>
        /// <returns>
        /// The started update job.
        /// </returns>
        public IUpdateJob StartUpdate(IUpdateInstructionSet instructionSet)
        {
            if (!IsAccessible())
            {
                return null;
            }

            return this.instance.StartUpdate(instructionSet);
        }

        public void ResetRefresh()
        {
            // Cancels any refresh that is being waited on. A new source is created so later
            // refreshes can run again.
            this.cancellationTokenSource.Cancel();
            this.cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        ///     Implementation of <see cref="IDisposable" />.
        /// </summary>
        /// <param name="disposing"> A value indicating whether the method was explicitly called by the user.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (instance != null)
                    {
                        try
                        {
                            // Handlers are detached so the inner client no longer keeps this proxy
                            // alive or forwards events to it.
                            instance.ConnectionStateChanged -= OnConnectionStateChanged;
                            instance.FeatureMissing -= OnFeatureMissing;
                            instance.UpdateJobStarted -= OnUpdateJobStarted;
                            instance.UpdateJobFinished -= OnUpdateJobFinished;
                            instance.UpdateJobDeleted -= OnUpdateJobDeleted;
                        }
                        catch (Exception)
                        {
                            // stays empty on purpose drop possible sub-system dispose issues.
                        }
                    }
                }
            }

            // Set outside the disposing branch, so a repeated Dispose does nothing more.
            disposed = true;
        }

        private bool IsAccessible()
        {
            lock (accessLock)
            {
                try
                {
                    // A client counts as accessible only when it is not disposed and the inner
                    // client reports Connected. A null instance yields false.
                    return !disposed && instance?.ConnectionState == ConnectionState.Connected;
                }
                catch (ObjectDisposedException)
                {
                    // embrace possible inner disposed client issues
                    Dispose();
                    return false;
                }
            }
        }

        #region Event Propagation

        /// <summary>
        /// Handles the ConnectionStateChanged event of the instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnConnectionStateChanged(object sender, EventArgs e)
        {
            // The proxy is passed as sender in place of the inner client, so subscribers only ever
            // see the proxy.
            ConnectionStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the FeatureMissing event of the instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MissingFeatureEventArgs"/> instance containing the event data.</param>
        private void OnFeatureMissing(object sender, MissingFeatureEventArgs e)
        {
            FeatureMissing?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the UpdateJobDeleted event of the instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="UpdateJobDeletedEventArgs"/> instance containing the event data.</param>
        private void OnUpdateJobDeleted(object sender, UpdateJobDeletedEventArgs e)
        {
            UpdateJobDeleted?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the UpdateJobFinished event of the instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="BelneVel.Update.Core.UpdateJobEventArgs"/> instance containing the event data.</param>
        private void OnUpdateJobFinished(object sender, UpdateJobEventArgs e)
        {
            UpdateJobFinished?.Invoke(this, e);
        }

        /// <summary>
        /// Handles the UpdateJobStarted event of the instance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="BelneVel.Update.Core.UpdateJobEventArgs"/> instance containing the event data.</param>
        private void OnUpdateJobStarted(object sender, UpdateJobEventArgs e)
        {
            UpdateJobStarted?.Invoke(this, e);
        }

        #endregion

        private void RefreshConnection()
        {
            Task task;
            CancellationToken token;
            lock (this.accessLock)
            {
                token = this.cancellationTokenSource.Token;

                // Operator precedence: this reads as "a refresh is still running" OR "cancellation
                // was requested", and either one skips the refresh.
                if (this.refreshConnectionTask != null &&
                    !this.refreshConnectionTask.IsCompleted ||
                    token.IsCancellationRequested)
                {
                    return;
                }

                // The inner refresh runs on the thread pool, so the wait below can be cancelled
                // even if Refresh itself blocks.
                this.refreshConnectionTask = Task.Run(() => { this.instance.Refresh(); }, token);
                task = this.refreshConnectionTask;
            }

            try
            {
                // Waits without holding accessLock, until the refresh ends or ResetRefresh cancels
                // the wait. Cancellation only ends the wait; it does not stop the inner Refresh.
                Task.WaitAny(new[] { task }, token);
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
