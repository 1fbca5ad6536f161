using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BelneVel.Contracts.Archive;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface that defines methods to get archive information from an external device.
    /// </summary>
    public interface IArchiveFacade : IDisposable
    {
        /// <summary>
        /// Occurs when the progress changes.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;

        /// <summary>
        /// Gets a value indicating whether a <see cref="IArchiveFacade"/> has already been disposed
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Gets the Target device.
        /// </summary>
        DeviceInfo Target { get; }

        /// <summary>
        /// Archives Active environment synchronised
        /// </summary>
        /// <param name="fileName">Name of archive.</param>
        /// <returns>Name of File in Archive</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        string ArchiveAll(string fileName);

        /// <summary>
        /// Archives Active environment synchronised
        /// </summary>
        /// <param name="fileName">Name of archive.</param>
        /// <returns>Name of File in Archive</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        string ArchiveAll(string fileName, bool withoutLog);

        /// <summary>
        /// Export and archive active environment.
        /// </summary>
        /// <param name="configPathName">Path to an xml file for additional configuration of the archive.</param>
        /// <param name="useRegistry">Set this <value>true</value> to overwrite the local configuration using the settings saved in the registry.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void ArchiveAllTo(string configPathName, bool useRegistry);

        /// <summary>
        /// Archives the folders and files with the given archive creation request and downloads the archive to the given file name.
        /// </summary>
        /// <param name="fileName">The file name of the created archive which should be downloaded.</param>
        /// <param name="request">Request information used to determine which folders and files to archive.</param>
        /// <returns>Full filename of archived data.</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        [NotNull]
        string ArchiveRequestSync([NotNull] string fileName, [NotNull] CreateAndDownloadRequest request);

        /// <summary>
        /// Begin an asynchronous call to <see cref="ArchiveAll(string)"/>.
        /// </summary>
        /// <param name="fileName">Name of archive.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="asyncState">The async state.</param>
        /// <returns>Returns <see cref="IAsyncResult"/>.</returns>
        IAsyncResult BeginArchiveAll(string fileName, bool withoutLog, AsyncCallback callback, object asyncState);

        /// <summary>
        /// Begin an asynchronous call to <see cref="ArchiveRequestSync(string,CreateAndDownloadRequest)"/>.
        /// </summary>
        /// <param name="fileName">The file name of the created archive which should be downloaded.</param>
        /// <param name="request">Request information used to determine which folders and files to archive.</param>
        /// <returns>Returns <see cref="IAsyncResult"/> to the running operation.</returns>
        /// <exception cref="CommunicationException">
        /// An error occured while trying to commit the request.
        /// The actual type of the exception thrown depends on the error that occured.
        /// For example, if the operation timed out the exception
        /// will be of type <see cref="System.TimeoutException"/>.
        /// </exception>
        /// <exception cref="FaultException{MessageInfo}">This exception contains a <see cref="MessageInfo"/> object that describes the error that occured.</exception>
        [NotNull]
        IAsyncResult BeginArchiveRequestAsync([NotNull] string fileName, [NotNull] CreateAndDownloadRequest request, AsyncCallback callback, object asyncState);

        /// <summary>
        /// End an asynchronous call <see cref="BeginArchiveAll(string,bool,AsyncCallback,object)"/>.
        /// </summary>
        /// <param name="asyncResult">Result to be checked.</param>
        /// <returns>Name of File in Archive</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        string EndArchiveAll(IAsyncResult asyncResult);

        /// <summary>
        /// Ends the archiving of the folders and files and download the archive created using the given request.
        /// </summary>
        /// <param name="asyncResult">The <see cref="IAsyncResult"/> returned by <see cref="BeginArchiveRequestAsync(string,CreateAndDownloadRequest,AsyncCallback,object)"/></param>
        /// <returns>Full filename of archived data.</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        [NotNull]
        string EndArchiveRequestAsync([NotNull] IAsyncResult asyncResult);

        /// <summary>
        /// Gets the archive configuration from the device.
        /// </summary>
        /// <param name="contentConfigurations">Content configuration of the device</param>
        /// <param name="pathConfigurations">Contains a list of default paths for each configured content.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void GetConfigurations(out ArchiveContentConfiguration[] contentConfigurations, out ArchivePathConfiguration[] pathConfigurations);

        /// <summary>
        /// Restores Active environment
        /// </summary>
        /// <param name="fileName">Name of archive.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the archive creation.</exception>
        /// <exception cref="InvalidCredentialsException">
        ///     Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void Restore(string fileName);
    }
}
