namespace BelneVel.BackupManagerService
{
   using System;
   using System.ComponentModel;

   using Syritia.Components;
   using BelneVel.Atoms;
   using BelneVel.BackupManagerService.Configuration;
   using BelneVel.BackupManagerService.ErrorHandling;
   using BelneVel.BackupManagerService.Implementation;
   using BelneVel.BackupManagerService.Interfaces;
   using BelneVel.Common.Configuration;
   using BelneVel.Contracts.DeviceInfoService;
   using BelneVel.CoreUtil.ExceptionHandling;
   using BelneVel.CoreUtil.IO;
   using BelneVel.DeploymentPackage;
   using BelneVel.OnlineServicesFacade;

   using Polly;

   /// <summary>
   /// <para>
   /// This component provides the interfaces to backup and restore projects for a robot controller.
   /// </para>
   /// </summary>
   /// <example>
   /// Backup the project scenario:
   /// <para>
   ///     Create the ComponentFramework.
   /// </para>
   /// <para>
   ///     Instantiate the BackupManagerService with the ComponentFramework.
   /// </para>
   /// <para>
   ///     Call the Initialize()-method.
   /// </para>
   /// <para>
   ///     Call Backup() on the BackupManagerService.
   /// </para>
   /// <para>
   ///     Call Dispose().
   /// </para>
   /// <para>
   ///     Call Shutdown() on the ComponentFramework.
   /// </para>
   /// </example>
   /// <example>
   /// Restore the project scenario:
   /// <para>
   ///     Create the ComponentFramework.
   /// </para>
   /// <para>
   ///     Instantiate the BackupManagerService with the ComponentFramework.
   /// </para>
   /// <para>
   ///     Call Restore() on the BackupManagerService.
   /// </para>
   /// <para>
   ///     Call Dispose().
   /// </para>
   /// <para>
   ///     Call Shutdown() on the ComponentFramework.
   /// </para>
   /// </example>
   internal class BackupManagerService : SyritiaComponent, IServiceProvider, IProgressSink, IBackupManagerService
   {
      #region Fields
      private IBackupConfigurationProvider backupConfigurationProvider;

      private bool backupInProgress;

      /// <summary>
      /// Gets a value, indicating whether a restore parallel process is running.
      /// </summary>
      private bool restoreInProgress;

      private IFacadeFactory facadeFactory;

      #endregion

      /// <summary>
      /// Occurs when a <see cref="IBackupManagerService.Backup" /> or <see cref="IBackupManagerService.Restore" /> state is changed.
      /// Current progress info
      /// can be accessed in event handler by casting the <see cref="ProgressChangedEventArgs.UserState" /> object type to <see cref="ProgressInfo" />
      /// </summary>
      public event ProgressChangedEventHandler ProgressChanged;

      #region IBackupManager

      /// <inheritdoc />
      public BackupResult Backup(IBackupConfiguration configuration)
      {
         // This flag guards only against a second Backup on this instance. Restore has its own
         // flag, and neither check is synchronized.
         if (this.backupInProgress)
         {
            throw new BackupPermissionException(Enums.BackupManagerError.BackupManagerServiceAlreadyInUse);
         }

         // The flag is set before any progress is sent, so a handler that calls Backup again is
         // rejected.
         this.backupInProgress = true;
         try
         {
            // send progress info, to signal the service frontend need to send the 'backup in progress' state  
            OnProgressChanged(0, new ProgressInfo(BackupActivity.Backup));

            var result = this.BackupPrivate(configuration);

            // send backup success state
            OnProgressChanged(100, new ProgressInfo(BackupActivity.BackupSuccess));

            return result;
         }
         catch (Exception exception)
         {
            // send error state
            OnProgressChanged(100, new ProgressInfo(BackupActivity.BackupError, exception));
            // Listeners get the error state first, then the original exception is rethrown to the
            // caller with its stack trace kept.
            throw;
         }
         finally
         {
            // The flag is cleared on success and on failure, so a failed backup does not block the
            // next one.
            this.backupInProgress = false;
         }
      }

      /// <inheritdoc />
      public BackupConfiguration LoadConfiguration(DeviceInfo device, IFacadeFactory facadeFactory)
      {
         var deviceInfo = facadeFactory.GetDeviceInfoFacade(device).GetDeviceInfo();
         return this.LoadConfiguration(deviceInfo, facadeFactory);
      }

      /// <inheritdoc />
      public BackupConfiguration LoadConfiguration(FullDeviceInfo device, IFacadeFactory facadeFactory)
      {
         // A stored configuration that cannot be read falls back to the defaults with a warning.
         // Other exceptions from the provider still propagate.
         try
         {
            return this.backupConfigurationProvider.GetConfiguration(device, facadeFactory);
         }
         catch (BackupInvalidConfigurationException)
         {
            // The method is called by legacy code so it cannot raise an exception in case configuration
            // provider cannot load stored configuration. To resolve this issue we use default configuration.
            var errorInfo = MessageHelper.CreateErrorInfo(ExceptionSource.DetailedBackupServices, Enums.BackupManagerError.DefaultConfigRestored);
            LogHelper.WriteWarning(errorInfo.Message);
            return this.backupConfigurationProvider.GetDefaultConfiguration();
         }
      }

      /// <inheritdoc />
      public BackupConfiguration LoadConfiguration()
      {
         // The device info facade is disposed once the info has been read and the configuration
         // loaded.
         using (var deviceInfoProvider = this.FacadeFactory.GetDeviceInfoFacade())
         {
            var deviceInfo = deviceInfoProvider.GetDeviceInfo();
            return this.LoadConfiguration(deviceInfo, this.FacadeFactory);
         }
      }

      /// <inheritdoc />
      public RestoreResult Restore(IBackupConfiguration configuration)
      {
         // A Restore is rejected while another Restore or a Backup is running on this instance.
         // Backup uses a separate flag.
         if (this.restoreInProgress || this.backupInProgress)
         {
            throw new BackupPermissionException(Enums.BackupManagerError.BackupManagerServiceAlreadyInUse);
         }

         this.restoreInProgress = true;
         try
         {
            // send progress info, to signal the service frontend need to send the 'restore in progress' state  
            OnProgressChanged(0, new ProgressInfo(BackupActivity.Restore));

            var result = this.RestorePrivate(configuration);

           // send restore success state
            OnProgressChanged(100, new ProgressInfo(BackupActivity.RestoreSuccess));

            return result;
         }
         catch (Exception exception)
         {
            // send error state
            OnProgressChanged(100, new ProgressInfo(BackupActivity.RestoreError, exception));
            throw;
         }
         finally
         {
            // The flag is cleared whatever the outcome, so a later restore is allowed.
            this.restoreInProgress = false;
         }
      }

      /// <inheritdoc />
      public void SaveConfiguration(IBackupConfiguration configuration)
      {
         this.SaveConfigurationPrivate(configuration);
      }

      /// <inheritdoc />
      public void OnProgressChanged(int progressPercentage, ProgressInfo info)
      {
         // The delegate is copied to a local so that an unsubscribe between the null check and the
         // call cannot leave a null to invoke.
         var handler = this.ProgressChanged;
         if (handler != null)
         {
            var progressArgs = new ProgressChangedEventArgs(progressPercentage, info);

            // Handler exceptions are logged and swallowed, so a failing listener never aborts a
            // backup or restore.
            try
            {
               handler(this, progressArgs);
            }
            catch (Exception exception)
            {
               // Any exception thrown from the method call will otherwise end up in the Com layer which will 
               // show a message box asking the user what to do!
               // But also, and more important, any exception thrown would interrupt the ongoing backup an 
               // abort it getting inconsistent data.
               LogHelper.WriteError("Unexpected exception while firing progress: '{0}'", exception);
            }
         }
      }

      /// <inheritdoc />
      public object GetService(Type serviceType)
      {
         // A new ProjectManager and a new ProjectPackageBuilderFactory are built on every request;
         // nothing here is cached.
         if (serviceType == typeof(IProjectManager))
         {
            var facadeFactory = new FacadeFactory();
            var fileSystemAccess = new FileSystemAccess();
            var projectPackageBuilderFactory = new ProjectPackageBuilderFactory();
            return new ProjectManager(facadeFactory, fileSystemAccess, projectPackageBuilderFactory);
         }

         if (serviceType == typeof(IProjectPackageBuilderFactory))
         {
            return new ProjectPackageBuilderFactory();
         }

         if (serviceType == typeof(IBackupManagerService))
         {
            return this;
         }

         if (serviceType == typeof(IApplicationEnvironment))
         {
            return ApplicationEnvironment.Current;
         }

         // Any type not handled above is passed to the component framework.
         return base.ComponentFramework.GetService(serviceType);
      }

      /// <summary>
      /// Gets a <see cref="IFacadeFactory" /> instance initialized to be used within
      /// the current component framework.
      /// </summary>
      public IFacadeFactory FacadeFactory
      {
         get
         {
            // The first successful lookup is cached. If the framework has no IFacadeFactory, a
            // local FacadeFactory is created once and kept.
            return this.facadeFactory ?? (this.facadeFactory = (IFacadeFactory)base.ComponentFramework.GetService(typeof(IFacadeFactory))
                       ?? new FacadeFactory());
         }
      }

      /// <inheritdoc />
      public ILogicFactory LogicFactory
      {
         get
         {
            // A new LogicFactory is built on each access; it is bound to the facade factory cached
            // above.
            var fileSystemAccess = new FileSystemAccess();
            return new LogicFactory(this.FacadeFactory, fileSystemAccess, base.ComponentFramework, this);
         }
      }

      /// <inheritdoc />
      public override void Initialize()
      {
         // backupConfigurationProvider is only assigned when startup completes. LoadConfiguration
         // and SaveConfiguration need it to be set.
         base.ComponentFramework.StartupCompleted += this.ComponentFrameworkStartupCompleted;
         base.ComponentFramework.Terminating += this.ComponentFrameworkTerminating;

         ProjectAccess.SetServiceProvider(base.ComponentFramework);
      }

      /// <inheritdoc />
      protected override void Dispose(bool disposing)
      {
         // Unsubscribing stops the framework from keeping this component alive or calling it after
         // disposal.
         if (disposing && base.ComponentFramework != null)
         {
            base.ComponentFramework.StartupCompleted -= this.ComponentFrameworkStartupCompleted;
            base.ComponentFramework.Terminating -= this.ComponentFrameworkTerminating;
         }

         base.Dispose(disposing);
      }
      #endregion

      /// <summary>
      /// Backup the project.
      /// </summary>
      /// <param name="configuration">The backup configuration.</param>
      /// <returns>
      /// A <see cref="BackupResult" /> object.
      /// </returns>
      /// <exception cref="BackupPermissionException">
      /// The error <see cref="BackupManagerError.BackupManagerServiceAlreadyInUse" /> will be
      /// thrown if another backup or restore is in progress.
      /// </exception>
      /// <exception cref="BackupFailedException">Backup data failed.</exception>
      /// <exception cref="InsufficientPermissionException">Backup cannot be performed due to insufficient rights.</exception>
      /// <exception cref="InvalidConfigurationException">Backup cannot be performed due to wrong configuration.</exception>
      private BackupResult BackupPrivate(IBackupConfiguration configuration)
      {
         configuration = this.FormatConfiguration(configuration);

         // The share is connected only if either target path is on a network drive. When both are
         // local, connectNetworkShare stays null, and the using block below accepts null and skips
         // Dispose.
         ConnectNetworkShare connectNetworkShare = null;
         var drive = PathExtended.GetPathDriveType(configuration.ProjectBackupDirectoryPath);
         var driveKop = PathExtended.GetPathDriveType(configuration.KopBackupDirectoryPath);


         // The check runs after formatting because the drive type is taken from the final paths,
         // subfolders included.
         if ((drive == System.IO.DriveType.Network) || (driveKop == System.IO.DriveType.Network))
         {
            connectNetworkShare = new ConnectNetworkShare(configuration);
            connectNetworkShare.Connect("Backup");
         }

         // Disposing the share object ends the connection after the backup logic finishes or
         // throws.
         using (connectNetworkShare)
         {
            // in any case check access for projectBackupDirectory, just in case it can not be automatically created
            BackupDirectoryHelper.EnsureBackupDirectoryAccess(configuration.ProjectBackupDirectoryPath);

            // The Kop path is only written when options are backed up. Checking it otherwise could
            // fail a backup that would never use it.
            if (!configuration.SuppressOptions)
            {
               // only if we will backup options we need to be able check kopBackupDirectory
               BackupDirectoryHelper.EnsureBackupDirectoryAccess(configuration.KopBackupDirectoryPath);
            }

            var logic = this.LogicFactory.GetBackupLogic(configuration);
            return logic.BackupProject();
         }
      }

      /// <summary>
      /// Handles the <see cref="IComponentFramework.StartupCompleted" /> event.
      /// </summary>
      /// <param name="sender">The event sender.</param>
      /// <param name="e">The event arguments.</param>
      private void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
      {
         // A new provider is created each time StartupCompleted is raised.
         this.backupConfigurationProvider = new BackupConfigurationProvider(new BackupSettingsFactory());
       }

      /// <summary>
      /// Handles the <see cref="IComponentFramework.Terminating" /> event.
      /// </summary>
      /// <param name="sender">The event sender.</param>
      /// <param name="e">The event arguments.</param>
      private void ComponentFrameworkTerminating(object sender, CancelEventArgs e)
      {
      }

      /// <summary>
      /// Format the configuration subdirectory pattern with device info.
      /// </summary>
      /// <param name="config">The configuration.</param>
      /// <returns>Configuration with formatted subdirectory.</returns>
      private IBackupConfiguration FormatConfiguration(IBackupConfiguration config)
      {
         // The device query runs before any path is touched because the subfolder pattern is
         // filled from the device's details. Polly's Retry(3) allows up to four calls in all. Only
         // OnlineServiceFaultException is retried: any other exception leaves at once, and if the
         // fourth call also fails, its exception reaches the caller.
         FullDeviceInfo deviceInfoResult = null;
         // The policy retries up to 3 times without waiting.
         Policy
            .Handle<OnlineServiceFaultException>()
            .Retry(retryCount: 3)
            .Execute(() =>
            {
               var facadeFactory = this.FacadeFactory;
               var deviceInfo = new DeviceInfo { BaseAddress = config.IpAddress };

               using (var client = facadeFactory.GetDeviceInfoFacade(deviceInfo))
               {
                  deviceInfoResult = client.GetDeviceInfo();
               }
            });

         // An empty project path is left as it is and is not formatted.
         if (!string.IsNullOrEmpty(config.ProjectBackupDirectoryPath))
         {
            // The default pattern is appended before formatting so its keywords are filled in the
            // same pass as any keywords the user typed. For example, "\\srv\bk" becomes "\\srv\bk"
            // plus the default pattern, which is then formatted with this device's details.
            if (config.UseSubDirectoryWithRobotName)
            {
               // Append default subfolder pattern
               config.ProjectBackupDirectoryPath = System.IO.Path.Combine(
                  config.ProjectBackupDirectoryPath,
                  SubFolderPatternFormatter.DefaultSubFolderPattern);
            }

            var projectSubFolderFormatter = new SubFolderPatternFormatter(config.ProjectBackupDirectoryPath);
            config.ProjectBackupDirectoryPath = projectSubFolderFormatter.Format(deviceInfoResult);
         }

         // With no Kop path, options go to the already formatted project path. Formatting is
         // therefore never applied twice to that path.
         if (!string.IsNullOrEmpty(config.KopBackupDirectoryPath))
         {
            var kopSubFolderFormatter = new SubFolderPatternFormatter(config.KopBackupDirectoryPath);
            config.KopBackupDirectoryPath = kopSubFolderFormatter.Format(deviceInfoResult);
         }
         else
         {
            config.KopBackupDirectoryPath = config.ProjectBackupDirectoryPath;
         }

         // The instance passed in is changed in place and returned. Callers holding the same
         // object see the formatted paths afterwards.
         return config;
      }

      /// <summary>
      /// Restore the project.
      /// </summary>
      /// <param name="configuration">The backup configuration.</param>
      /// <returns>
      /// A <see cref="RestoreResult" /> object.
      /// </returns>
      /// <exception cref="BackupPermissionException">
      /// Thrown when another backup or restore is in progress,
      /// Error: <see cref="BackupManagerError.BackupManagerServiceAlreadyInUse" />.
      /// </exception>
      /// <exception cref="RestoreFailedException">
      /// Restore files failed,
      /// Error: <see cref="BackupManagerError.BackupError" />.
      /// </exception>
      /// <exception cref="InsufficientPermissionException">Thrown when file access is not permitted.</exception>
      /// <exception cref="BackupFailedException">Backup data failed.</exception>
      /// <exception cref="InvalidConfigurationException">The configuration was not valid.</exception>
      private RestoreResult RestorePrivate(IBackupConfiguration configuration)
      {
         configuration = this.FormatConfiguration(configuration);
         // Same order as backup: format first, then connect a share if needed, then check access.
         // Both paths are always checked here, because restore reads from both.
         ConnectNetworkShare connectNetworkShare = null;
         var drive = PathExtended.GetPathDriveType(configuration.ProjectBackupDirectoryPath);
         var driveKop = PathExtended.GetPathDriveType(configuration.KopBackupDirectoryPath);

         if ((drive == System.IO.DriveType.Network) || (driveKop == System.IO.DriveType.Network))
         {
            connectNetworkShare = new ConnectNetworkShare(configuration);
            connectNetworkShare.Connect("Restore");
         }

         using (connectNetworkShare)
         {
            BackupDirectoryHelper.EnsureRestoreDirectoryAccess(configuration.KopBackupDirectoryPath);
            BackupDirectoryHelper.EnsureRestoreDirectoryAccess(configuration.ProjectBackupDirectoryPath);

            var logic = this.LogicFactory.GetRestoreLogic(configuration);
            return logic.RestoreProject();
         }
      }

      /// <summary>
      /// Write the configuration to configuration file stored on the underlying
      /// KRC system. The configuration data will the be used for backup/restore.
      /// </summary>
      /// <param name="configuration">The backup configuration.</param>
      private void SaveConfigurationPrivate(IBackupConfiguration configuration)
      {
         // The facade factory comes straight from the framework here, not from the cached
         // FacadeFactory property, so it may be null if the framework does not provide one.
         var facadeFactory = (IFacadeFactory)base.ComponentFramework.GetService(typeof(IFacadeFactory));
         var credentialProvider = (ICredentialProvider)base.ComponentFramework.GetService(typeof(ICredentialProvider));
         this.backupConfigurationProvider.SetConfiguration(
            configuration,
            facadeFactory,
            credentialProvider);
      }
   }
}
