/*
 * Moves option packages and their history archives between local files and the remote
 * option-package service, and lists the options the service holds. Downloads get a response
 * carrying a byte stream and its length, wrap it in StreamWithProgress and save it to a file.
 * Uploads open the local file, wrap it the same way and place the stream in an
 * UploadOptionRequest. Every stream's progress events go to the inherited
 * StreamWithProgressProgressChanged handler. UploadOption also attaches a temporary handler to the
 * facade's ProgressChanged event, so a cancellation token can mark progress as canceled.
 */
using System.ComponentModel;
using System.IO;
using System.Threading;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;

namespace BelneVel.OnlineServicesFacade
{
    public class OptionPackageFacade : StreamedFacadeBase<IAsyncOptionPackageService>, IOptionPackageFacade
    {
        public OptionPackageFacade()
        {
        }

        public OptionPackageFacade(DeviceInfo target)
            : this(target, null)
        {
        }

        public OptionPackageFacade(DeviceInfo target, ICredentialProvider credentialProvider)
            : base(target, credentialProvider)
        {
        }

        public OptionPackageFacade(string targetAddress)
            : this(targetAddress, null)
        {
        }

        public OptionPackageFacade(string targetAddress, ICredentialProvider credentialProvider)
            : this(new DeviceInfo { BaseAddress = targetAddress }, credentialProvider)
        {
        }

        public void DownloadOption(string filePath, OptionData option)
        {
            // The request gets a new OptionData built from the argument rather than the argument
            // instance itself.
            var request = new DownloadOptionRequest { Option = new OptionData(option) };
            var response = ExecuteRequest(p => p.DownloadOption(request), "DownloadOption");
            // The wrapper is given the response length along with the stream; the using block
            // disposes it once SaveStreamToFile returns or throws.
            using (var sourceStream = new StreamWithProgress(response.FileByteStream, response.Length))
            {
                sourceStream.ProgressChanged += StreamWithProgressProgressChanged;

                StreamCopy.SaveStreamToFile(sourceStream, filePath);
            }
        }

        public OptionHistoryResult DownloadOptionHistory(string zipPath, OptionData option, string[] projectFilePathsToIgnore)
        {
            // A null ignore list is sent as an empty array, and the list goes out in the request's
            // ProjectFilePaths field.
            var request = new DownloadOptionHistoryRequest
                {
                    Option = new OptionData(option), 
                    ProjectFilePaths = projectFilePathsToIgnore ?? new string[0]
                };

            var response = ExecuteRequest(
                p => p.DownloadOptionHistory(request), 
                "DownloadOptionHistory");

            // not all options have history, just download for those who do
            if (!response.HasHistory)
            {
                OnlineLogger.WriteInfo($"The option '{option.Name}' does not have history, skipping.");
                // Returns before anything is written, so nothing is saved to zipPath when the
                // service reports no history.
                return OptionHistoryResult.NoHistory;
            }

            using (var sourceStream = new StreamWithProgress(response.FileByteStream, response.Length))
            {
                sourceStream.ProgressChanged += StreamWithProgressProgressChanged;
                StreamCopy.SaveStreamToFile(sourceStream, zipPath);
            }

            // Logged only after the archive has been saved to zipPath.
            OnlineLogger.WriteInfo($"OptionPackageFacade.DownloadOptionHistory '{option.Name}' from {Target.BaseAddress}.");
            return OptionHistoryResult.HistoryDownloaded;
        }

        public void UploadOption(string path, OptionData option, CancellationToken cancellationToken)
        {
            // Attached before the transfer so that progress events raised during ExecuteRequest
            // reach the handler. The finally block detaches it, so it does not stay attached for
            // later calls on this facade.
            ProgressChanged += CancelHandler;

            try
            {
                using (var file = File.OpenRead(path))
                using (var sourceStream = new StreamWithProgress(file))
                {
                    // Unlike the downloads, the caller's OptionData is placed in the request as
                    // is.
                    var req = new UploadOptionRequest
                    {
                        FileByteStream = sourceStream,
                        Option = option
                    };
                    sourceStream.ProgressChanged += StreamWithProgressProgressChanged;

                    ExecuteRequest(p => p.UploadOption(req), "UploadOption");
                }
            }
            finally
            {
                ProgressChanged -= CancelHandler;
            }

            // Local function capturing cancellationToken. Once cancellation has been requested, it
            // sets Canceled on StreamWithProgress's own event args; args of any other type are
            // left alone.
            void CancelHandler(object sender, ProgressChangedEventArgs args)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    if (args is StreamWithProgress.ProgressChangedEventArgs e)
                    {
                        e.Canceled = true;
                    }
                }
            }
        }

        public void UploadOptionHistory(string zipPath, OptionData option)
        {
            using (var file = File.OpenRead(zipPath))
            using (var sourceStream = new StreamWithProgress(file))
            {
                // History uploads reuse UploadOptionRequest but send through UploadOptionHistory,
                // and have no cancellation hook.
                var req = new UploadOptionRequest
                {
                    FileByteStream = sourceStream,
                    Option = option
                };
                sourceStream.ProgressChanged += StreamWithProgressProgressChanged;

                ExecuteRequest(p => p.UploadOptionHistory(req), "UploadOptionHistory");
            }
        }

        public System.Collections.Generic.IList<FullOptionData> GetOptions()
        {
            GetOptionsResult response =
                ExecuteRequest(p => p.GetOptions(new GetOptionsRequest()), "GetOptions");

            // The service's option list is returned directly.
            return response.Options;
        }

        #region FacadeBase members

        protected override string GetEndPointName()
        {
            return "OptionPackage";
        }

        #endregion
    }
}
