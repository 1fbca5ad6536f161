/*
 * Creates archives on a remote device through an archive service, downloads the archive's byte
 * stream and writes it to a local file. It also lists the available archive configurations. Every
 * service call goes through the base class's ExecuteRequest, together with the name of the service
 * operation. The synchronous methods save the file before they return. The Begin methods return an
 * ArchiveAsyncResultWrapper that carries the target file name. The matching End method then
 * finishes the download and writes the stream to that file. When a callback is given, it is
 * wrapped in an ArchiveState so that the caller's callback gets a wrapper as well.
 */
using System;
using System.IO;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.Contracts.Archive;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;

namespace BelneVel.OnlineServicesFacade
{
    public class ArchiveFacade : StreamedFacadeBase<IAsyncArchiveService>, IArchiveFacade, IDisposable
    {
        #region Construction and Destruction

        public ArchiveFacade()
        {
        }

        public ArchiveFacade([NotNull] DeviceInfo target)
            : this(target, null)
        {
        }

        public ArchiveFacade([NotNull] DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        public ArchiveFacade([NotNull] string targetAddress)
            : this(targetAddress, null)
        {
        }

        /// <summary>
        /// The address-only overloads build a DeviceInfo with only BaseAddress set and pass no
        /// credential provider when none is given.
        /// </summary>
        public ArchiveFacade([NotNull] string targetAddress, ICredentialProvider credentialProvider)
            : this(new DeviceInfo { BaseAddress = targetAddress }, credentialProvider)
        {
        }

        #endregion Construction and Destruction

        #region Public Methods

        public string ArchiveAll(string fileName)
        {
            return ArchiveAll(fileName, false);
        }

        /// <summary>
        /// Blocks until the service returns the archive stream, writes it to fileName and returns
        /// that same path. With withoutLog set, the request first needs an extra GetConfigurations
        /// round trip.
        /// </summary>
        public string ArchiveAll(string fileName, bool withoutLog)
        {
            var request = CreateArchiveRequest(withoutLog);

            var result = ExecuteRequest(p => p.CreateAndDownload(request), nameof(IAsyncArchiveService.CreateAndDownload));
            StreamCopy.SaveStreamToFile(result.FileByteStream, fileName);

            return fileName;
        }

        /// <summary>
        /// Only asks the device to create the "All" archive at the named path configuration.
        /// Nothing is downloaded, and the service's result is discarded.
        /// </summary>
        public void ArchiveAllTo(string configPathName, bool useRegistry)
        {
            var createRequest = new CreateRequest
            {
                ContentConfigurationName = "All",
                PathConfigurationName = configPathName,
                UseRegistry = useRegistry
            };

            ExecuteRequest(p => p.Create(createRequest), nameof(IAsyncArchiveService.Create));
        }

        /// <summary>
        /// Sends the caller's request unchanged. No "All" or log filtering is applied here.
        /// </summary>
        public string ArchiveRequestSync(string fileName, CreateAndDownloadRequest request)
        {
            var result = ExecuteRequest(p => p.CreateAndDownload(request), nameof(IAsyncArchiveService.CreateAndDownload));
            StreamCopy.SaveStreamToFile(result.FileByteStream, fileName);

            return fileName;
        }

        public IAsyncResult BeginArchiveAll(string fileName, bool withoutLog, AsyncCallback callback, object asyncState)
        {
            var request = CreateArchiveRequest(withoutLog);

            // With a callback, the service's completion goes to CreateAndDownloadCallback, and the
            // caller's callback and state travel inside an ArchiveState. Without one, the caller's
            // asyncState is passed straight to the service, and the wrapper's AsyncState falls
            // back to it because orgState stays null.
            var innerResult = callback != null
                ? ExecuteRequest(p => p.BeginCreateAndDownload(request, CreateAndDownloadCallback, new ArchiveState(callback, asyncState, fileName)), nameof(IAsyncArchiveService.CreateAndDownload))
                : ExecuteRequest(p => p.BeginCreateAndDownload(request, null, asyncState), nameof(IAsyncArchiveService.CreateAndDownload));

            // The returned wrapper keeps fileName, so the End methods know where to save the
            // stream.
            return new ArchiveAsyncResultWrapper(innerResult, fileName);
        }

        public IAsyncResult BeginArchiveRequestAsync(string fileName, CreateAndDownloadRequest request, AsyncCallback callback, object asyncState)
        {
            // Unlike BeginArchiveAll, this method rejects a null file name or request before any
            // service call is made.
            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var innerResult = callback != null
                ? ExecuteRequest(p => p.BeginCreateAndDownload(request, CreateAndDownloadCallback, new ArchiveState(callback, asyncState, fileName)), nameof(IAsyncArchiveService.CreateAndDownload))
                : ExecuteRequest(p => p.BeginCreateAndDownload(request, null, asyncState), nameof(IAsyncArchiveService.CreateAndDownload));

            return new ArchiveAsyncResultWrapper(innerResult, fileName);
        }

        public string EndArchiveAll(IAsyncResult asyncResult)
        {
            // Accepts either the wrapper returned by a Begin method or the one passed to the
            // callback, since both carry the inner result and the file name. Any other
            // IAsyncResult is refused.
            if (!(asyncResult is ArchiveAsyncResultWrapper asyncResultWrapper))
                throw new ArgumentException(nameof(asyncResult));

            return EndArchiveRequest(asyncResultWrapper);
        }

        public string EndArchiveRequestAsync(IAsyncResult asyncResult)
        {
            if (!(asyncResult is ArchiveAsyncResultWrapper asyncResultWrapper))
                throw new ArgumentException(nameof(asyncResult));

            return EndArchiveRequest(asyncResultWrapper);
        }

        public void GetConfigurations(out ArchiveContentConfiguration[] contentConfigurations, out ArchivePathConfiguration[] pathConfigurations)
        {
            // An empty request returns both the content and the path configurations in one call.
            var result = ExecuteRequest(p => p.GetConfigurations(new GetConfigurationsRequest()), nameof(IAsyncArchiveService.GetConfigurations));

            contentConfigurations = result.ContentConfigurations;
            pathConfigurations = result.PathConfigurations;
        }

        public void Restore(string fileName)
        {
            throw new NotSupportedException();
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// This is the endpoint name that the facade reports to its base class.
        /// </summary>
        protected override string GetEndPointName()
        {
            return "Archive";
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Changes the fetched "All" configuration in place into a log-free variant. It renames it,
        /// extends the description, clears the Protokoll names and drops the log file sources.
        /// </summary>
        private static void RemoveLogFromConfig(ArchiveContentConfiguration allCfg)
        {
            allCfg.Name = "AllWoLog";
            allCfg.Description += " All files, without log files!";
            allCfg.LogConfig.ProtokollNames.Clear();
            // The match ignores case. For example, a source path "D:\ROBOTER\LOG\run.txt" contains
            // "\Roboter\log\" and is removed, while "D:\Roboter\data\x" is kept.
            allCfg.FileConfig.FileSources.RemoveAll(fs => fs.Path.IndexOf(@"\Roboter\log\", StringComparison.OrdinalIgnoreCase) > -1);
        }

        /// <summary>
        /// Runs when the service completes a request that had a callback. It rebuilds a wrapper
        /// that carries the caller's own state and the file name before invoking the caller's
        /// callback.
        /// </summary>
        private void CreateAndDownloadCallback(IAsyncResult asyncResult)
        {
            if (asyncResult.AsyncState is ArchiveState state)
                state.InnerCallback?.Invoke(new ArchiveAsyncResultWrapper(asyncResult, state.InnerState, state.FileName));
        }

        private CreateAndDownloadRequest CreateArchiveRequest(bool withoutLog)
        {
            CreateAndDownloadRequest result;

            // Asking for "All" by name is enough when logs are kept. Leaving logs out needs the
            // full configuration object, so that it can be edited and sent inline.
            if (withoutLog)
            {
                var allCfg = GetAllConfiguration();
                RemoveLogFromConfig(allCfg);

                result = new CreateAndDownloadRequest { ContentConfiguration = allCfg };
            }
            else
            {
                result = new CreateAndDownloadRequest { ContentConfigurationName = "All" };
            }

            return result;
        }

        private string EndArchiveRequest(ArchiveAsyncResultWrapper asyncResultWrapper)
        {
            // The file is written only when End is called, not when the service completes.
            var result = ExecuteAsyncEndRequest(p => p.EndCreateAndDownload(asyncResultWrapper.InnerResult), nameof(IAsyncArchiveService.CreateAndDownload));
            StreamCopy.SaveStreamToFile(result.FileByteStream, asyncResultWrapper.FileName);

            return asyncResultWrapper.FileName;
        }

        private ArchiveContentConfiguration GetAllConfiguration()
        {
            GetConfigurations(out var configurations, out _);

            // The name comparison ignores case. First throws InvalidOperationException if the
            // device reports no "All" configuration.
            return configurations.First(c => c.Name.Equals("All", StringComparison.OrdinalIgnoreCase));
        }

        #endregion Private Methods

        #region Private Classes

        /// <summary>
        /// Forwards the completion members to the service's own IAsyncResult. It adds the target
        /// file name and, optionally, a replacement state.
        /// </summary>
        private class ArchiveAsyncResultWrapper : IAsyncResult
        {
            #region Private Fields

            private readonly string fileName;

            private readonly IAsyncResult innerResult;

            private readonly object orgState;

            #endregion Private Fields

            #region Construction and Destruction

            public ArchiveAsyncResultWrapper(IAsyncResult innerResult, string fileName)
                : this(innerResult, null, fileName)
            {
            }

            public ArchiveAsyncResultWrapper(IAsyncResult innerResult, object orgState, string fileName)
            {
                this.innerResult = innerResult;
                this.orgState = orgState;
                this.fileName = fileName;
            }

            #endregion Construction and Destruction

            #region Public Properties

            /// <summary>
            /// A non-null orgState hides the inner state. This lets the callback path hide the
            /// ArchiveState from the caller.
            /// </summary>
            public object AsyncState => orgState ?? innerResult.AsyncState;

            public System.Threading.WaitHandle AsyncWaitHandle => innerResult.AsyncWaitHandle;

            public bool CompletedSynchronously => innerResult.CompletedSynchronously;

            public bool IsCompleted => innerResult.IsCompleted;

            #endregion Public Properties

            #region Internal Properties

            public string FileName => fileName;

            public IAsyncResult InnerResult => innerResult;

            #endregion Internal Properties
        }

        /// <summary>
        /// The object passed as service state when a callback is used. It lets
        /// CreateAndDownloadCallback find the caller's callback, state and file name again.
        /// </summary>
        private class ArchiveState
        {
            #region Public Properties

            public string FileName { get; }

            public AsyncCallback InnerCallback { get; }

            public object InnerState { get; }

            #endregion Public Properties

            #region Construction and Destruction

            public ArchiveState(AsyncCallback innerCallback, object innerState, string fileName)
            {
                InnerCallback = innerCallback;
                InnerState = innerState;
                FileName = fileName;
            }

            #endregion Construction and Destruction
        }

        #endregion Private Classes
    }
}
