/*
 * Wraps a remote file-handling service in synchronous calls and Begin/End pairs for downloading,
 * uploading, listing, moving, deleting and checksumming files. Every path sent to the service
 * first goes through mirrors.Expand, and the listing methods pass returned names through
 * mirrors.Collapse. Requests run through the base class's ExecuteRequest, and End methods run
 * through ExecuteAsyncEndRequest, each with an operation label. Each Begin method returns an
 * AsyncResultInternal that wraps the service's own result plus a tag, and the matching End method
 * must receive that same object, which it disposes. Download, DownloadSystem, Upload and
 * BeginUpload route the stream's ProgressChanged event to StreamWithProgressProgressChanged.
 */
namespace BelneVel.OnlineServicesFacade
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using CoreUtil.IO;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.Contracts.FileHandling;
    using JetBrains.Annotations;

    public class FileHandlingFacade : StreamedFacadeBase<IAsyncFileHandlingService>, IFileHandlingFacade
    {
        /// <summary>
        /// Every constructor sets this, either to the caller's instance or to
        /// DefaultMirrors.Instance, and every outgoing path is expanded through it.
        /// </summary>
        [NotNull]
        private readonly IMirrors mirrors;
        /// <summary>
        /// Stays null unless the timeout constructor runs, in which case GetProxySettings falls
        /// back to a new streaming configuration.
        /// </summary>
        private readonly ProxySettings proxySettings;

        /// <summary>
        /// The base class gets no target or credential provider here, because the implicit base()
        /// call is used; only mirrors is set, and proxySettings remains null.
        /// </summary>
        public FileHandlingFacade()
        {
            this.mirrors = DefaultMirrors.Instance;
        }

        /// <summary>
        /// Builds a DeviceInfo with only BaseAddress set and passes no credential provider.
        /// </summary>
        public FileHandlingFacade(string targetAddress)
            : this(new DeviceInfo { BaseAddress = targetAddress }, null, DefaultMirrors.Instance)
        {
        }

        public FileHandlingFacade(string targetAddress, ICredentialProvider credentialProvider)
            : this(new DeviceInfo { BaseAddress = targetAddress }, credentialProvider, DefaultMirrors.Instance)
        {
        }

        public FileHandlingFacade(DeviceInfo target)
            : this(target, null)
        {
        }

        public FileHandlingFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : this(target, credentialProvider, DefaultMirrors.Instance)
        {
        }

        public FileHandlingFacade(DeviceInfo target, ICredentialProvider credentialProvider, TimeSpan timeout)
            : this(target, credentialProvider, DefaultMirrors.Instance, timeout)
        {
        }

        public FileHandlingFacade(DeviceInfo target, ICredentialProvider credentialProvider, IMirrors mirrors)
            : base(target, credentialProvider)
        {
            this.mirrors = mirrors;
        }

        public FileHandlingFacade(DeviceInfo target, ICredentialProvider credentialProvider, IMirrors mirrors, TimeSpan timeout)
            : base(target, credentialProvider)
        {
            // One timeout value is copied into each of the send, open and receive settings of a
            // streaming configuration.
            this.proxySettings = ProxySettings.ForStreaming();
            this.proxySettings.SendTimeout = timeout;
            this.proxySettings.OpenTimeout = timeout;
            this.proxySettings.ReceiveTimeout = timeout;
            this.mirrors = mirrors;
        }

        public IAsyncResult BeginDownload(string sourcePath, string targetPath, AsyncCallback callback, object asyncState)
        {
            // The request carries the expanded source path, but the target path stays local and is
            // used only after the transfer ends.
            var request = new DownloadFileRequest { Path = this.mirrors.Expand(sourcePath) };

            // With a callback, the service gets OnInvocationCompleted and an AsyncStateInternal
            // holding the caller's callback, state and tag. Without one, the caller's state is
            // passed straight through and no completion callback is registered. The wrapper's tag
            // is targetPath, which EndDownload later reads back.
            return new AsyncResultInternal(
                callback != null
                    ? this.ExecuteRequest(p => p.BeginDownloadFile(request, OnInvocationCompleted, new AsyncStateInternal(callback, asyncState, targetPath)), "BeginDownload")
                    : this.ExecuteRequest(p => p.BeginDownloadFile(request, null, asyncState), "BeginDownload"),
                targetPath);
        }

        public IAsyncResult BeginDownloadStream(string sourcePath, AsyncCallback callback, object asyncState)
        {
            var request = new DownloadFileRequest { Path = this.mirrors.Expand(sourcePath) };

            // Same shape as BeginDownload, except that the tag is null, because the caller
            // receives the stream from EndDownloadStream instead of a file.
            return new AsyncResultInternal(
                callback == null
                    ? this.ExecuteRequest(p => p.BeginDownloadFile(request, null, asyncState), "DownloadFile")
                    : this.ExecuteRequest(p => p.BeginDownloadFile(request, OnInvocationCompleted, new AsyncStateInternal(callback, asyncState, null)), "DownloadFile"),
                null);
        }

        public StreamWithProgress EndDownloadStream(IAsyncResult result)
        {
            // Only the AsyncResultInternal returned by a Begin method is accepted; anything else,
            // including null, raises ArgumentException.
            var asyncResult = result as AsyncResultInternal;

            if (asyncResult == null)
            {
                throw new ArgumentException("result");
            }

            try
            {
                var originalResult = asyncResult.OriginalResult;
                // The wrapped service result, not the wrapper, is handed to EndDownloadFile.
                var response = this.ExecuteAsyncEndRequest(p => p.EndDownloadFile(originalResult), "DownloadFile");

                // The response length travels with the stream, and the returned stream is not
                // disposed here, so the caller owns it.
                return new StreamWithProgress(response.FileByteStream, response.Length);
            }
            finally
            {
                // The wrapper is disposed whether or not the end call throws.
                asyncResult.Dispose();
            }
        }

        public IAsyncResult BeginUpload([NotNull] string sourcePath, [NotNull] string destinationPath, AsyncCallback callback, object asyncState)
        {
            if (sourcePath == null)
            {
                throw new ArgumentNullException("sourcePath");
            }

            if (destinationPath == null)
            {
                throw new ArgumentNullException("destinationPath");
            }

            // The local file is opened read-only before any request is made, so a missing or
            // locked file throws before the service is contacted.
            var stream = new StreamWithProgress(File.Open(sourcePath, FileMode.Open, FileAccess.Read));
            stream.ProgressChanged += this.StreamWithProgressProgressChanged;

            // Unlike the download methods, the tag here is the request itself, so the wrapper
            // keeps a reference to the stream it carries.
            var request = new UploadFileRequest { Path = this.mirrors.Expand(destinationPath), FileByteStream = stream };

            return new AsyncResultInternal(
                callback == null
                    ? this.ExecuteRequest(p => p.BeginUploadFile(request, null, asyncState), "UploadFile")
                    : this.ExecuteRequest(p => p.BeginUploadFile(request, OnInvocationCompleted, new AsyncStateInternal(callback, asyncState, request)), "UploadFile"),
                request);
        }

        public IAsyncResult BeginUploadStream(StreamWithProgress stream, string destinationPath, AsyncCallback callback, object asyncState)
        {
            // The caller's stream is used as it is: no progress handler is attached, and the
            // request becomes the tag.
            var request = new UploadFileRequest { FileByteStream = stream, Path = this.mirrors.Expand(destinationPath) };

            return new AsyncResultInternal(
                callback == null
                    ? this.ExecuteRequest(p => p.BeginUploadFile(request, null, asyncState), "UploadFile")
                    : this.ExecuteRequest(p => p.BeginUploadFile(request, OnInvocationCompleted, new AsyncStateInternal(callback, asyncState, request)), "UploadFile"),
                request);
        }

        public void EndUploadStream(IAsyncResult result)
        {
            // Same pattern as EndUpload: the wrapped result is ended through the service, and the
            // wrapper is disposed even on failure.
            var asyncResult = result as AsyncResultInternal;
            if (asyncResult == null)
            {
                throw new ArgumentException("result");
            }

            try
            {
                IAsyncResult originalResult = asyncResult.OriginalResult;
                this.ExecuteAsyncEndRequest(p => p.EndUploadFile(originalResult), "UploadFile");
            }
            finally
            {
                asyncResult.Dispose();
            }
        }

        public void DeleteFile(string path)
        {
            // Recursive is set to true for both file and directory deletes.
            var request = new DeleteRequest { Path = this.mirrors.Expand(path), Recursive = true };
            this.ExecuteRequest(p => p.DeleteFile(request), "DeleteFile");
        }

        public void DeleteDirectory(string path)
        {
            var request = new DeleteRequest { Path = this.mirrors.Expand(path), Recursive = true };
            this.ExecuteRequest(p => p.DeleteDirectory(request), "DeleteDirectory");
        }

        public void Download(string sourcePath, string targetPath)
        {
            // Starts as null so that the finally block skips Dispose when DownloadStream throws
            // before returning.
            StreamWithProgress localStream = null;
            try
            {
                localStream = this.DownloadStream(sourcePath);
                localStream.ProgressChanged += this.StreamWithProgressProgressChanged;
                // The progress handler is attached before copying, so every read made while saving
                // raises progress through this facade.
                StreamCopy.SaveStreamToFile(localStream, targetPath);
            }
            finally
            {
                localStream?.Dispose();
            }
        }

        /// <summary>
        /// Same flow as Download, but it goes through the service's DownloadSystemFile operation.
        /// </summary>
        public void DownloadSystem(string sourcePath, string targetPath)
        {
            StreamWithProgress localStream = null;
            try
            {
                localStream = this.DownloadSystemStream(sourcePath);
                localStream.ProgressChanged += this.StreamWithProgressProgressChanged;
                StreamCopy.SaveStreamToFile(localStream, targetPath);
            }
            finally
            {
                localStream?.Dispose();
            }
        }

        public StreamWithProgress DownloadStream(string sourcePath)
        {
            var request = new DownloadFileRequest { Path = this.mirrors.Expand(sourcePath) };
            // This is a synchronous call, and the response already holds the open byte stream and
            // its length.
            var result = this.ExecuteRequest(p => p.DownloadFile(request), "DownloadFile");

            return new StreamWithProgress(result.FileByteStream, result.Length);
        }

        public StreamWithProgress DownloadSystemStream(string sourcePath)
        {
            var request = new DownloadFileRequest { Path = this.mirrors.Expand(sourcePath) };
            var result = this.ExecuteRequest(p => p.DownloadSystemFile(request), "DownloadSystemFile");

            return new StreamWithProgress(result.FileByteStream, result.Length);
        }

        public void EndDownload(IAsyncResult result)
        {
            // Any object other than an AsyncResultInternal raises ArgumentException.
            var asyncResult = result as AsyncResultInternal;
            if (asyncResult == null)
            {
                throw new ArgumentException("result");
            }

            try
            {
                IAsyncResult originalResult = asyncResult.OriginalResult;

                var response = this.ExecuteAsyncEndRequest(p => p.EndDownloadFile(originalResult), "DownloadFile");

                // The tag set by BeginDownload names the local file; a result from
                // BeginDownloadStream has a null tag, so null is passed here as the path.
                StreamCopy.SaveStreamToFile(response.FileByteStream, asyncResult.Tag as string);
            }
            finally
            {
                asyncResult.Dispose();
            }
        }

        public void EndUpload(IAsyncResult result)
        {
            var asyncResult = result as AsyncResultInternal;
            if (asyncResult == null)
            {
                throw new ArgumentException("result");
            }

            try
            {
                IAsyncResult originalResult = asyncResult.OriginalResult;
                // No response data is used; the call only completes the upload and brings up any
                // service error.
                this.ExecuteAsyncEndRequest(p => p.EndUploadFile(originalResult), "UploadFile");
            }
            finally
            {
                asyncResult.Dispose();
            }
        }

        public bool FileExists(string destinationPath)
        {
            var request = new ExistsRequest { Path = this.mirrors.Expand(destinationPath) };
            var result = this.ExecuteRequest(p => p.FileExists(request), "FileExists");

            // Only the Exists flag of the response is returned.
            return result.Exists;
        }

        public bool DirectoryExists(string destinationPath)
        {
            var request = new ExistsRequest { Path = this.mirrors.Expand(destinationPath) };
            var result = this.ExecuteRequest(p => p.DirectoryExists(request), "DirectoryExists");

            return result.Exists;
        }

        /// <summary>
        /// The overloads without a pattern use "*.*", and those without a flag search
        /// non-recursively.
        /// </summary>
        public IList<string> GetFiles(string path)
        {
            return this.GetFiles(path, "*.*", false);
        }

        public IList<string> GetFiles(string path, bool recursive)
        {
            return this.GetFiles(path, "*.*", recursive);
        }

        public IList<string> GetFiles(string path, string searchPattern)
        {
            return this.GetFiles(path, searchPattern, false);
        }

        public IList<string> GetFiles(string path, string searchPattern, bool recursive)
        {
            var request = new GetFilesRequest { Path = this.mirrors.Expand(path), Recursive = recursive, SearchPattern = searchPattern };
            var result = this.ExecuteRequest(p => p.GetFiles(request), "GetFiles");

            // Each FullName is passed through Collapse before return, so callers get collapsed
            // paths rather than the expanded ones the service uses.
            return result.Files.Select(f => this.mirrors.Collapse(f.FullName)).ToList();
        }

        /// <summary>
        /// Returns the full MD5 checksum; GetSimpleMd5Checksum shares the same lookup with
        /// simpleChecksum set to true.
        /// </summary>
        public string GetMd5Checksum(string path)
        {
            return this.GetMd5Checksum(path, false);
        }

        /// <summary>
        /// The path is expanded through the mirrors, then split into folder and file name and sent
        /// as path plus search pattern.
        /// </summary>
        private string GetMd5Checksum(string path, bool simpleChecksum)
        {
            path = this.mirrors.Expand(path);
            var requestPath = Path.GetDirectoryName(path);
            // A bare "KRC:" directory part, in any letter case, gets a trailing backslash, so
            // "krc:" is sent as the root folder krc:\. A null directory part is left as it is.
            if (requestPath != null && requestPath.Equals("KRC:", StringComparison.InvariantCultureIgnoreCase))
            {
                requestPath += "\\";
            }

            // The file name becomes the search pattern, so a name holding wildcards can match
            // several files, and only the first is used.
            var request = new GetFileInfosRequest
            {
                Path = requestPath,
                Recursive = false,
                SearchPattern = Path.GetFileName(path),
                Include = IncludeFlags.Files
            };

            var result = this.ExecuteRequest(p => p.GetFileInfos(request), "GetMd5Checksum");
            // If nothing matches, checksum is null and the null-conditional access returns null
            // for either kind of checksum.
            var checksum = result.Files.FirstOrDefault();

            return simpleChecksum ? checksum?.SimpleMd5Checksum : checksum?.Md5Checksum;
        }

        public string GetSimpleMd5Checksum(string path)
        {
            return this.GetMd5Checksum(path, true);
        }

        public IList<RemoteFileInfo> GetFileInfos(string path)
        {
            return this.GetFileInfos(path, "*.*", false);
        }

        public IList<RemoteFileInfo> GetFileInfos(string path, bool recursive)
        {
            return this.GetFileInfos(path, "*.*", recursive);
        }

        public IList<RemoteFileInfo> GetFileInfos(string path, string searchPattern)
        {
            return this.GetFileInfos(path, searchPattern, false);
        }

        public IList<RemoteFileInfo> GetFileInfos(string path, string searchPattern, bool recursive)
        {
            // The default flags ask for files together with MD5 checksums.
            return this.GetFileInfos(path, searchPattern, recursive, IncludeFlags.Files | IncludeFlags.CheckMd5);
        }

        public IList<RemoteFileInfo> GetFileInfos(string path, string searchPattern, bool recursive, IncludeFlags flags)
        {
            // The flags are passed through unchanged, so callers can leave out CheckMd5 when they
            // do not need checksums.
            var request = new GetFileInfosRequest { Path = this.mirrors.Expand(path), Recursive = recursive, SearchPattern = searchPattern, Include = flags };
            var result = this.ExecuteRequest(p => p.GetFileInfos(request), "GetFileInfos");

            var files = new List<RemoteFileInfo>();
            // Each service entry is copied field by field. Only FullName is collapsed, and
            // SimpleMd5Checksum is stored in SimpleChecksum.
            foreach (var file in result.Files)
            {
                files.Add(new RemoteFileInfo
                {
                    FullName = this.mirrors.Collapse(file.FullName),
                    Name = file.Name,
                    Md5Checksum = file.Md5Checksum,
                    SimpleChecksum = file.SimpleMd5Checksum,
                    Extension = file.Extension,
                    Length = file.Length,
                    IsKrlModule = file.IsKrlModule,
                    Attributes = file.Attributes,
                    ModuleInfo = file.ModuleInfo,
                    CreationTime = file.CreationTime,
                    LastAccessTime = file.LastAccessTime,
                    LastWriteTime = file.LastWriteTime
                });
            }

            return files;
        }

        public IList<string> GetDirectories(string path)
        {
            // Defaults are the same as for GetFiles: pattern "*.*", non-recursive.
            return this.GetDirectories(path, "*.*", false);
        }

        public IList<string> GetDirectories(string path, string searchPattern)
        {
            return this.GetDirectories(path, searchPattern, false);
        }

        public IList<string> GetDirectories(string path, bool recursive)
        {
            return this.GetDirectories(path, "*.*", recursive);
        }

        public IList<string> GetDirectories(string path, string searchPattern, bool recursive)
        {
            var request = new GetDirectoriesRequest { Path = this.mirrors.Expand(path), Recursive = recursive, SearchPattern = searchPattern };
            var result = this.ExecuteRequest(p => p.GetDirectories(request), "GetDirectories");

            // Directory paths come from each entry's Path and are collapsed in the same way as
            // file names.
            return result.Directories.Select(f => this.mirrors.Collapse(f.Path)).ToList();
        }

        public void MoveFile(string path, string targetPath)
        {
            // Both source and target are expanded through the mirrors.
            var request = new MoveRequest { SourcePath = this.mirrors.Expand(path), TargtePath = this.mirrors.Expand(targetPath) };
            this.ExecuteRequest(p => p.MoveFile(request), "MoveFile");
        }

        public void MoveDirectory(string path, string targetPath)
        {
            var request = new MoveRequest { SourcePath = this.mirrors.Expand(path), TargtePath = this.mirrors.Expand(targetPath) };
            this.ExecuteRequest(p => p.MoveDirectory(request), "MoveDirectory");
        }

        public void Upload(string sourcePath, string destinationPath)
        {
            this.Upload(sourcePath, destinationPath, false);
        }

        public void Upload(string sourcePath, string destinationPath, bool createDirectory)
        {
            // The file is opened before the try block, so an open failure leaves nothing to
            // dispose.
            var stream = new StreamWithProgress(File.Open(sourcePath, FileMode.Open, FileAccess.Read));
            // createDirectory is forwarded to the service in the upload request.
            var request = new UploadFileRequest { Path = this.mirrors.Expand(destinationPath), FileByteStream = stream, CreateDirectory = createDirectory };
            try
            {
                stream.ProgressChanged += this.StreamWithProgressProgressChanged;
                this.ExecuteRequest(p => p.UploadFile(request), "Upload");
            }
            finally
            {
                // The request is disposed on success and failure alike, and the progress handler
                // is detached after that.
                request.Dispose();
                stream.ProgressChanged -= this.StreamWithProgressProgressChanged;
            }
        }

        public void UploadStream(StreamWithProgress stream, string destinationPath)
        {
            // The stream is neither disposed nor hooked for progress here; it stays with the
            // caller.
            var request = new UploadFileRequest { FileByteStream = stream, Path = this.mirrors.Expand(destinationPath) };
            this.ExecuteRequest(p => p.UploadFile(request), "UploadFile");
        }

        public void CreateDirectory(string directoryPath)
        {
            var request = new CreateDirectoryRequest { Path = this.mirrors.Expand(directoryPath) };
            this.ExecuteRequest(p => p.CreateDirectory(request), "CreateDirectory");
        }

        protected override string GetEndPointName()
        {
            // The endpoint name the base class uses for this service.
            return "FileHandling";
        }

        protected override ProxySettings GetProxySettings()
        {
            // When no timeout constructor ran, a fresh streaming configuration is built on each
            // call.
            return this.proxySettings ?? ProxySettings.ForStreaming();
        }
    }
}
