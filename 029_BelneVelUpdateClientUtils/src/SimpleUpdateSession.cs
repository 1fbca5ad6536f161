namespace BelneVel.Update.ClientUtils
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.Threading;
    using FileServer;
    using Landalia.Logging;
    using Update.Client;
    using Update.Core;
    using Update.Core.Credentials;
    using Update.Core.Packages;
    using FileLoading;
    using FileLoading.Packages;

    /// <summary>
    /// Represents an update session that offers a configurable automatic determination of the best package
    /// provisioning method.
    /// </summary>
    public class SimpleUpdateSession : IDisposable
    {
        #region Static Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<SimpleUpdateSession>();
        /// <summary>
        /// True only when this session built the client itself; Dispose then disposes it, while a
        /// caller-supplied client is left to its owner.
        /// </summary>
        private readonly bool disposeUpdateClient;
        /// <summary>
        /// Shared by all sessions in the process: the number of file servers created and not yet
        /// disposed. ComputeServerName adds a numeric suffix while it is above zero, so two live
        /// servers do not get the same path.
        /// </summary>
        private static long runningFileServers;

        /// <summary>
        /// Counts every file server ever created in the process and is never decremented; it
        /// supplies the numeric suffix of a new server's name.
        /// </summary>
        private static long startedFileServers;

        #endregion

        #region Fields

        private bool disposed;
        private SimpleFileServer fileServer;
        private IUpdateClient updateClient;
        private PackageUploader uploader;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleUpdateSession"/> class using the specified remote
        /// update server address and server credentials provider.
        /// </summary>
        /// <param name="serverAddress">
        /// The address of the remote update server.
        /// </param>
        /// <param name="credentialsProvider">
        /// The provider of credentials granting access to the update server.
        /// </param>
        public SimpleUpdateSession(string serverAddress, ICredentialsProvider credentialsProvider)
            : this(serverAddress, credentialsProvider, new UpdateInstructionSetProvider())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleUpdateSession"/> class using the specified remote
        /// update server address, server credentials provider and update instruction set provider.
        /// </summary>
        /// <param name="serverAddress">
        /// The address of the remote update server.
        /// </param>
        /// <param name="credentialsProvider">
        /// The provider of credentials granting access to the update server.
        /// </param>
        /// <param name="updateInstructionSetProvider">
        /// The instruction set provider.
        /// </param>
        public SimpleUpdateSession(
            string serverAddress,
            ICredentialsProvider credentialsProvider,
            IUpdateInstructionSetProvider updateInstructionSetProvider)
        {
            // The client is created here, so the session owns it and disposes it along with
            // itself.
            UpdateClient = new RestUpdateService(serverAddress, credentialsProvider);
            disposeUpdateClient = true;
            UpdateInstructionSetProvider = updateInstructionSetProvider ??
                                           throw new ArgumentNullException("updateInstructionSetProvider");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleUpdateSession"/> class using the specified update
        /// client.
        /// </summary>
        /// <param name="updateClient">
        /// The update client.
        /// </param>
        public SimpleUpdateSession(IUpdateClient updateClient)
            : this(updateClient, new UpdateInstructionSetProvider())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleUpdateSession"/> class using the specified
        /// update client and update instruction set provider.
        /// </summary>
        /// <param name="updateClient">
        /// The update client.
        /// </param>
        /// <param name="updateInstructionSetProvider">
        /// The update instruction set provider.
        /// </param>
        public SimpleUpdateSession(IUpdateClient updateClient, IUpdateInstructionSetProvider updateInstructionSetProvider)
        {
            UpdateClient = updateClient ?? throw new ArgumentNullException("updateClient");
            // Caller-supplied client: the session only forwards its FeatureMissing events and
            // never disposes it.
            disposeUpdateClient = false;
            UpdateInstructionSetProvider = updateInstructionSetProvider ??
                                           throw new ArgumentNullException("updateInstructionSetProvider");
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SimpleUpdateSession" /> class.
        /// </summary>
        ~SimpleUpdateSession()
        {
            Dispose(false);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the availability of an update service feature is checked but the feature is missing.
        /// </summary>
        public event EventHandler<MissingFeatureEventArgs> FeatureMissing;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the set of credentials used for accessing the artifact download service.
        /// </summary>
        public ICredential[] DownloadCredentials { get; set; }

        /// <summary>
        /// Gets a modifiable representation of the update instruction set.
        /// </summary>
        public EditableUpdateInstructionSet ModifiedInstructionSet { get; private set; }

        /// <summary>
        /// Gets the downloaded update instruction set, if present.
        /// </summary>
        public IUpdateInstructionSet OriginalInstructionSet { get; private set; }

        /// <summary>
        /// Gets the package provision method used by the update.
        /// </summary>
        public PackageProvisionMethod ProvisionMethod { get; private set; }

        /// <summary>
        /// Gets the update client being used to communicate with the update service. Note that the update client
        /// may be specified in the constructor. If the update client is created as part of the session creation,
        /// it will be disposed of together with the session.
        /// </summary>
        public IUpdateClient UpdateClient
        {
            get
            {
                return updateClient;
            }

            private set
            {
                // Detaches from the previous client before attaching to the new one, so
                // FeatureMissing is forwarded from exactly one client at a time.
                if (updateClient != null)
                {
                    updateClient.FeatureMissing -= OnFeatureMissing;
                }

                updateClient = value;

                if (updateClient != null)
                {
                    updateClient.FeatureMissing += OnFeatureMissing;
                }
            }
        }

        /// <summary>
        /// Gets the update instruction set provider to be used for retrieval of instruction sets and package
        /// files.
        /// </summary>
        public IUpdateInstructionSetProvider UpdateInstructionSetProvider { get; }

        /// <summary>
        /// Gets the running update job, if present.
        /// </summary>
        public IUpdateJob UpdateJob { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Releases all resources used by the session.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Initializes the session with the specified instruction set and package provision method. If the provision
        /// method is automatic, it is determined automatically.
        /// </summary>
        /// <param name="instructionSet">
        /// The instruction set.
        /// </param>
        /// <param name="provisionMethod">
        /// The package provision method.
        /// </param>
        public void Initialize(IUpdateInstructionSet instructionSet, PackageProvisionMethod provisionMethod)
        {
            // The null check throws before any property is assigned, so a rejected call leaves the
            // session unchanged.
            OriginalInstructionSet = instructionSet ?? throw new ArgumentNullException("instructionSet");
            ModifiedInstructionSet = instructionSet.ToEditable();
            // The same provider serves both the automatic choice and InitializeProvisionMethod, so
            // both look up package files the same way.
            var packageFileProvider = new DefaultPackageFileProvider(null);
            // The method is chosen before InitializeProvisionMethod runs, because that step
            // rewrites the download URLs that the automatic choice looks up.
            ProvisionMethod = provisionMethod != PackageProvisionMethod.Automatic
                ? provisionMethod
                : DetermineAutomaticProvisionMethod(OriginalInstructionSet, packageFileProvider);
            InitializeProvisionMethod(ModifiedInstructionSet, packageFileProvider, ProvisionMethod);
        }

        /// <summary>
        /// Initializes the session with the specified instruction file and package provision method. If the provision
        /// method is automatic, it is determined automatically.
        /// </summary>
        /// <param name="instructionFile">
        /// The instruction file.
        /// </param>
        /// <param name="provisionMethod">
        /// The package provision method.
        /// </param>
        public void Initialize(string instructionFile, PackageProvisionMethod provisionMethod)
        {
            if (instructionFile == null)
            {
                throw new ArgumentNullException("instructionFile");
            }

            IPackageFileProvider packageFileProvider;
            // The provider comes out of the load itself and is used for both the automatic choice
            // and the setup below.
            OriginalInstructionSet = UpdateInstructionSetProvider.LoadInstructionSet(
                instructionFile,
                out packageFileProvider);
            ModifiedInstructionSet = OriginalInstructionSet.ToEditable();
            ProvisionMethod = provisionMethod != PackageProvisionMethod.Automatic
                ? provisionMethod
                : DetermineAutomaticProvisionMethod(OriginalInstructionSet, packageFileProvider);
            InitializeProvisionMethod(ModifiedInstructionSet, packageFileProvider, ProvisionMethod);
        }

        /// <summary>
        /// Determines whether the update service is running on the caller's local host.
        /// </summary>
        /// <returns>
        /// Returns true if the update service is running on the caller's local host, otherwise false.
        /// </returns>
        public bool IsRunningOnLocalHost()
        {
            // Resolves the client address through DNS on every call; any resolution failure counts
            // as not local.
            return IsLocalHost(UpdateClient.Address);
        }

        /// <summary>
        /// Starts package provisioning.
        /// </summary>
        /// <returns>
        /// Returns an update job instance representing the running provisioning.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// Thrown if the session is not initialized or if the update was already started.
        /// </exception>
        public IUpdateJob StartPackageProvisioning()
        {
            // Initialize must have run first, and a session runs at most one job, whether
            // provisioning or update.
            if (OriginalInstructionSet == null)
            {
                throw new InvalidOperationException("Update session not initialized.");
            }

            if (UpdateJob != null)
            {
                throw new InvalidOperationException("Update already started.");
            }

            // The file server is started before the service receives URLs that point at it.
            if (fileServer != null)
            {
                Logger.Debug("Starting file server at address {0}", fileServer.Url);
                fileServer.Start();
            }

            // Sends the editable set, whose download URLs the provision step has rewritten, not
            // the original.
            UpdateJob = UpdateClient.StartPackageProvisioning(ModifiedInstructionSet.ToProvisioningPackageSet(),
                DownloadCredentials);
            // The uploader needs the job, so it can only start after the service has accepted it;
            // it is null unless the method is Upload.
            uploader?.Start(UpdateJob);
            return UpdateJob;
        }

        /// <summary>
        /// Starts the update.
        /// </summary>
        /// <returns>
        /// Returns an update job instance representing the running update.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// Thrown if the session is not initialized or if the update was already started.
        /// </exception>
        public IUpdateJob StartUpdate()
        {
            if (OriginalInstructionSet == null)
            {
                throw new InvalidOperationException("Update session not initialized.");
            }

            if (UpdateJob != null)
            {
                throw new InvalidOperationException("Update already started.");
            }

            // Same order as StartPackageProvisioning: file server first, then the job, then the
            // uploader attached to that job.
            if (fileServer != null)
            {
                Logger.Debug("Starting file server at address {0}", fileServer.Url);
                fileServer.Start();
            }

            UpdateJob = UpdateClient.StartUpdate(ModifiedInstructionSet, DownloadCredentials);
            uploader?.Start(UpdateJob);
            return UpdateJob;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases unmanaged and – optionally – managed resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are no-ops.
            if (disposed)
            {
                return;
            }

            // Managed objects are released only when called from Dispose; the finalizer path
            // releases nothing here.
            if (disposing)
            {
                if (fileServer != null)
                {
                    // Balances the increment in InitializeFileServer, so later sessions stop
                    // adding a suffix once no server is running.
                    Interlocked.Decrement(ref runningFileServers);
                    fileServer.Dispose();
                }

                uploader?.Dispose();
                if (disposeUpdateClient)
                {
                    UpdateClient?.Dispose();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Determines whether compressed package files are used.
        /// </summary>
        /// <param name="updateInstructionSet">
        /// The update instruction set.
        /// </param>
        /// <param name="packageFileProvider">
        /// The package file provider.
        /// </param>
        /// <returns>
        /// Returns true if compressed package files are used, otherwise false.
        /// </returns>
        private static bool AreCompressedPackageFilesUsed(
            IUpdateInstructionSet updateInstructionSet,
            IPackageFileProvider packageFileProvider)
        {
            // Stops at the first compressed package; a set without package instructions yields
            // false.
            foreach (var instruction in updateInstructionSet.Instructions.Where(IsInstructionWithPackage))
            {
                if (packageFileProvider.GetPackageFile(instruction.Package.DownloadUrl).Source ==
                    PackageFileSource.Compressed)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the file server subpath for the specified instruction.
        /// </summary>
        /// <param name="instruction">
        /// The update instruction.
        /// </param>
        /// <returns>
        /// Returns the file server subpath.
        /// </returns>
        private static string GetFileServerSubPath(IUpdateInstruction instruction)
        {
            // Example: type "App", name "Tool", version 1.2 gives "App/Tool 1.2". Instructions
            // with the same type, name and version get the same subpath.
            return instruction.PackageType + "/" + instruction.PackageName + " " + instruction.Package.Version;
        }

        /// <summary>
        /// Gets the network interface with the specified interface index.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        /// Returns the matching network interface.
        /// </returns>
        private static NetworkInterface GetNetworkInterfaceByIndex(uint index)
        {
            // IPv4 interface indices are tried first, then IPv6. SingleOrDefault returns null when
            // nothing matches and throws if more than one interface reports the index.
            var matchingInterface = NetworkInterface.GetAllNetworkInterfaces()
                .Where(i => i.Supports(NetworkInterfaceComponent.IPv4)).Select(
                    i => new
                    {
                        thisInterface = i,
                        ipv4Properties = i.GetIPProperties().GetIPv4Properties()
                    })
                .Where(t => t.ipv4Properties != null && t.ipv4Properties.Index == index).Select(t => t.thisInterface)
                .SingleOrDefault();
            if (matchingInterface != null)
            {
                return matchingInterface;
            }

            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(thisInterface => thisInterface.Supports(NetworkInterfaceComponent.IPv6)).Select(
                    thisInterface => new
                    {
                        thisInterface,
                        ipv6Properties = thisInterface.GetIPProperties().GetIPv6Properties()
                    })
                .Where(t => t.ipv6Properties != null && t.ipv6Properties.Index == index).Select(t => t.thisInterface)
                .SingleOrDefault();
        }

        /// <summary>
        /// Determines whether the specified instruction is one with a deployable package.
        /// </summary>
        /// <param name="instruction">
        /// The instruction.
        /// </param>
        /// <returns>
        /// Returns true if the instruction is one with a deployable package, otherwise false.
        /// </returns>
        private static bool IsInstructionWithPackage(IUpdateInstruction instruction)
        {
            // Only installs carry a file to deliver; a missing package or a blank URL also counts
            // as no package.
            return instruction.DesiredAction == InstallationAction.Install &&
                   !string.IsNullOrWhiteSpace(instruction.Package?.DownloadUrl);
        }

        /// <summary>
        /// Determines whether the specified host name or IP address is local.
        /// </summary>
        /// <param name="hostNameOrIp">
        /// The host name or IP address.
        /// </param>
        /// <returns>
        /// Returns true if the host name or IP is local, otherwise false.
        /// </returns>
        private static bool IsLocalHost(string hostNameOrIp)
        {
            try
            {
                // The address counts as local if any of its resolved addresses is a loopback
                // address or one of this machine's own addresses.
                var hostAddresses = Dns.GetHostAddresses(hostNameOrIp);
                var ownAddresses = Dns.GetHostAddresses(Dns.GetHostName());
                foreach (var address in hostAddresses)
                {
                    if (IPAddress.IsLoopback(address))
                    {
                        return true;
                    }

                    foreach (var ownAddress in ownAddresses)
                    {
                        if (address.Equals(ownAddress))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
                // No-op
            }

            // Any resolution failure, including an unknown host name, is treated as not local.
            return false;
        }

        /// <summary>
        /// Replaces relative URIs with resolved URIs.
        /// </summary>
        /// <param name="instructionSet">
        /// The instruction set.
        /// </param>
        /// <param name="packageFileProvider">
        /// The package file provider.
        /// </param>
        private static void ReplaceRelativeUris(
            EditableUpdateInstructionSet instructionSet,
            IPackageFileProvider packageFileProvider)
        {
            foreach (var instruction in instructionSet.Instructions.Where(IsInstructionWithPackage))
            {
                var packageFile = packageFileProvider.GetPackageFile(instruction.Package.DownloadUrl);
                // Every package URL is overwritten with the provider's resolved form, whether it
                // was relative or not.
                instruction.Package.DownloadUrl = packageFile.ResolvedDownloadUrl;
            }
        }

        /// <summary>
        /// Computes the file server host name.
        /// </summary>
        /// <returns>
        /// Returns the file server host name.
        /// </returns>
        private string ComputeServerName()
        {
            // append process id, but only if more than one scatter process is running (dev environment)
            var serverName =
                Process.GetProcesses().Count(
                    p => string.Equals(p.ProcessName, "scatter", StringComparison.InvariantCultureIgnoreCase)) == 1
                    ? string.Empty
                    : Process.GetCurrentProcess().Id.ToString();

            // append running server count
            Interlocked.Read(ref runningFileServers);
            // The suffix is the started count plus one, which is the value InitializeFileServer is
            // about to give startedFileServers.
            if (runningFileServers > 0)
            {
                serverName = $"{serverName}-{startedFileServers + 1}";
            }


            return "http://" + GetServerHostName() + "/scatter" + serverName;
        }

        /// <summary>
        /// Determines the automatic package provision method.
        /// </summary>
        /// <param name="updateInstructionSet">
        /// The update instruction set.
        /// </param>
        /// <param name="packageFileProvider">
        /// The package file provider.
        /// </param>
        /// <returns>
        /// Returns the selected package provision method.
        /// </returns>
        private PackageProvisionMethod DetermineAutomaticProvisionMethod(
            IUpdateInstructionSet updateInstructionSet,
            IPackageFileProvider packageFileProvider)
        {
            // A local service without compressed packages needs no transfer (None). Compressed
            // packages or a remote service need one, with upload preferred over the file server.
            if (IsRunningOnLocalHost())
            {
                if (AreCompressedPackageFilesUsed(updateInstructionSet, packageFileProvider))
                {
                    return IsUploadAvailable()
                        ? PackageProvisionMethod.Upload
                        : PackageProvisionMethod.FileServer;
                }

                return PackageProvisionMethod.None;
            }

            return IsUploadAvailable() ? PackageProvisionMethod.Upload : PackageProvisionMethod.FileServer;
        }

        /// <summary>
        /// Gets the server host name.
        /// </summary>
        /// <returns>
        /// Returns the server host name.
        /// </returns>
        private string GetServerHostName()
        {
            try
            {
                // Only IPv4 is handled because GetBestInterface takes an IPv4 address.
                var endpointAddress = Dns.GetHostAddresses(UpdateClient.Address)
                    .FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                if (endpointAddress == null)
                {
                    return Environment.MachineName;
                }

                var error = GetBestInterface(BitConverter.ToUInt32(endpointAddress.GetAddressBytes(), 0), out var idx);
                if (error != 0)
                {
                    // A non-zero Win32 error is thrown only to reach the catch below, which logs
                    // it and falls back to the machine name.
                    throw new Win32Exception(error);
                }

                var networkInterface = GetNetworkInterfaceByIndex(idx);
                if (networkInterface == null)
                {
                    return Environment.MachineName;
                }

                // Only Ethernet and Wi-Fi adapters yield an address; any other adapter type falls
                // back to the machine name.
                if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Wireless80211 &&
                    networkInterface.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                {
                    return Environment.MachineName;
                }

                // Returns the first IPv4 unicast address of the adapter; an adapter with none
                // falls back to the machine name.
                foreach (var unicastIpAddressInformation in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIpAddressInformation.Address.AddressFamily ==
                        System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return unicastIpAddressInformation.Address.ToString();
                    }
                }

                return Environment.MachineName;
            }
            catch (Exception ex)
            {
                // Every failure is logged at debug level and ends in the machine name, so
                // computing the host name never throws.
                Logger.Debug($"Error computing file server host name for destination '{UpdateClient.Address}'.", ex);
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// Initializes the file server.
        /// </summary>
        /// <param name="instructionSet">
        /// The update instruction set.
        /// </param>
        /// <param name="packageFileProvider">
        /// The package file provider.
        /// </param>
        private void InitializeFileServer(EditableUpdateInstructionSet instructionSet,
            IPackageFileProvider packageFileProvider)
        {
            // The name is computed before the counters are incremented, since it reads them to
            // pick its suffix.
            var serverName = ComputeServerName();

            Logger.Debug("Initializing file server " + serverName);
            // Maps each original download URL to its server URL, ignoring case, so a package file
            // shared by several instructions is registered once.
            var mapping = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            fileServer = new SimpleFileServer(serverName);
            // Dispose decrements only the running count; the started count keeps growing, so each
            // new server gets a higher suffix.
            Interlocked.Add(ref runningFileServers, 1);
            Interlocked.Add(ref startedFileServers, 1);

            foreach (var instruction in instructionSet.Instructions.Where(IsInstructionWithPackage))
            {
                string serverFile;
                if (mapping.TryGetValue(instruction.Package.DownloadUrl, out serverFile))
                {
                    instruction.Package.DownloadUrl = serverFile;
                }
                else
                {
                    var packageFile = packageFileProvider.GetPackageFile(instruction.Package.DownloadUrl);
                    // A missing file throws here, during Initialize, before any job is started.
                    if (!packageFile.File.Exists)
                    {
                        throw new PackageFileNotFoundException(packageFile);
                    }

                    var subPath = GetFileServerSubPath(instruction);
                    var registeredServerFile = fileServer.RegisterFile(subPath, packageFile.File);
                    Logger.Debug("Added download file " + registeredServerFile + " to file server");
                    // Keyed by the URL as it was before the next line replaces it.
                    mapping.Add(instruction.Package.DownloadUrl, registeredServerFile);
                    instruction.Package.DownloadUrl = registeredServerFile;
                }
            }
        }

        /// <summary>
        /// Initializes the selected provison method.
        /// </summary>
        /// <param name="instructionSet">
        /// The instruction set.
        /// </param>
        /// <param name="packageFileProvider">
        /// The package file provider.
        /// </param>
        /// <param name="provisionMethod">
        /// The package provision method to use.
        /// </param>
        private void InitializeProvisionMethod(EditableUpdateInstructionSet instructionSet,
            IPackageFileProvider packageFileProvider, PackageProvisionMethod provisionMethod)
        {
            // Each branch rewrites download URLs in the editable set: Upload clears them,
            // FileServer points them at the local server, and None resolves them. Automatic must
            // already be resolved by this point, otherwise the default branch throws.
            switch (provisionMethod)
            {
                case PackageProvisionMethod.Upload:
                    InitializeUploader(instructionSet, packageFileProvider);
                    break;

                case PackageProvisionMethod.FileServer:
                    InitializeFileServer(instructionSet, packageFileProvider);
                    break;

                case PackageProvisionMethod.None:
                    ReplaceRelativeUris(instructionSet, packageFileProvider);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(provisionMethod), provisionMethod, null);
            }
        }

        /// <summary>
        /// Initializes the uploader.
        /// </summary>
        /// <param name="instructionSet">
        /// The update instruction set.
        /// </param>
        /// <param name="packageFileProvider">
        /// The package file provider.
        /// </param>
        private void InitializeUploader(EditableUpdateInstructionSet instructionSet,
            IPackageFileProvider packageFileProvider)
        {
            Logger.Debug("Initializing uploader");
            uploader = new PackageUploader(3);
            foreach (var instruction in instructionSet.Instructions.Where(IsInstructionWithPackage))
            {
                var package = instruction.ToPackage();
                // A package shared by several instructions is checked and registered only once.
                if (!uploader.IsPackageRegistered(package))
                {
                    var packageFile = packageFileProvider.GetPackageFile(instruction.Package.DownloadUrl);
                    if (!packageFile.File.Exists)
                    {
                        throw new PackageFileNotFoundException(packageFile);
                    }

                    uploader.RegisterPackage(package, packageFile.File);
                }

                // Cleared for every package instruction, including those whose package an earlier
                // instruction already registered.
                instruction.Package.DownloadUrl = null;
            }
        }

        /// <summary>
        /// Determines whether uploads are available.
        /// </summary>
        /// <returns>
        /// Returns true if uploads are available, otherwise false.
        /// </returns>
        private bool IsUploadAvailable()
        {
            return UpdateClient.IsUploadAvailable();
        }

        /// <summary>
        /// Called when the availability of an update service feature is checked but the feature is missing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void OnFeatureMissing(object sender, MissingFeatureEventArgs e)
        {
            // Re-raised with the session as sender, so subscribers need not hold the client.
            FeatureMissing?.Invoke(this, e);
        }

        /// <summary>
        /// Gets the best interface (adapter id) for the specified endpoint address.
        /// </summary>
        /// <param name="destAddr">
        /// Address of the endpoint
        /// </param>
        /// <param name="bestIfIndex">
        /// Id of the adapter that should be used the communicate with the endpoint
        /// </param>
        /// <returns>
        /// Returns win32 error code. 0 if no error occurs 
        /// </returns>
        [DllImport("iphlpapi.dll", CharSet = CharSet.Auto)]
        private static extern int GetBestInterface(uint destAddr, out uint bestIfIndex);

        #endregion
    }

    /// <summary>
    /// Provides a simple stopwatch source.
    /// </summary>
    internal class StopWatchSource : IStopWatchSource
    {
        #region Inner Classes

        /// <summary>
        /// Provides a simple stop watch implementation.
        /// </summary>
        private class StopWatch : IStopWatch
        {
            #region Fields

            /// <summary>
            /// The starting time.
            /// </summary>
            private readonly DateTime startTime;

            /// <summary>
            /// The stop time, if present.
            /// </summary>
            private DateTime? stopTime;

            #endregion

            #region Constructors and Destructors

            /// <summary>
            /// Initializes a new instance of the <see cref="StopWatch"/> class.
            /// </summary>
            public StopWatch()
            {
                // Captured at construction, so the watch is already running when Start returns it.
                startTime = DateTime.Now;
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Gets the timespan between start and stop time.
            /// </summary>
            public TimeSpan Elapsed { get; private set; }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// Stops the timer and returns the elapsed time.
            /// </summary>
            /// <returns>
            /// The elapsed time.
            /// </returns>
            public TimeSpan Stop()
            {
                // A watch can be stopped only once; Elapsed stays zero until then.
                if (stopTime.HasValue)
                {
                    throw new InvalidOperationException("Stopwatch is already stopped");
                }

                stopTime = DateTime.Now;
                Elapsed = stopTime.Value - startTime;
                return Elapsed;
            }

            #endregion
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts a new stopwatch.
        /// </summary>
        /// <returns>
        /// Returns a new stop watch instance that is already running.
        /// </returns>
        public IStopWatch Start()
        {
            return new StopWatch();
        }

        #endregion
    }
}
