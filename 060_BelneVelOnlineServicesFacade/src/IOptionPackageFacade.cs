using System;
using System.ComponentModel;
using BelneVel.Contracts.DeviceInfoService;
using System.Collections.Generic;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.ExceptionHandling;
using System.Threading;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface that offers methods for option package activation.
    /// </summary>
    public interface IOptionPackageFacade : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the Target device.
        /// </summary>
        DeviceInfo Target { get; }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the progress is changed.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;

        #endregion

        /// <summary>
        /// Downloads the given option from the device.
        /// </summary>
        /// <param name="filePath">The path where the downloaded zip file will be stored.</param>
        /// <param name="option">The option which should be downloaded</param>
        void DownloadOption(string filePath, OptionData option);

        /// <summary>
        /// Downloads all files of an option, that are within the hist directory
        /// </summary>
        /// <param name="zipPath">The path where the downloaded zip file is stored.</param>
        /// <param name="option">The option whose hist directory should be downloaded</param>
        /// <param name="projectFilePathsToIgnore">relative file paths in format 'hist\version\file.name'</param>
        /// <remarks>only folder <i>‘hist'</i> is relevant for downloading option history.</remarks>
        OptionHistoryResult DownloadOptionHistory(string zipPath, OptionData option, string[] projectFilePathsToIgnore);

        /// <summary>
        /// Returns the names of all option packages that are installed on the specific device (sorted by name).
        /// </summary>
        IList<FullOptionData> GetOptions();

        /// <summary>
        /// Uploads the given option to the specific device.
        /// </summary>
        /// <param name="path">The path of the option to be uploaded; warning: directory must be removed after this method call (using WorkVisual!)</param>
        /// <param name="option">The option to be uploaded</param>
        /// <param name="cancellationToken"> the cancellation token</param>
        void UploadOption(string path, OptionData option, CancellationToken cancellationToken);

        /// <summary>
        /// Upload the additional files of an option package
        /// </summary>
        /// <param name="zipPath">The path where the additional files are stored</param>
        /// <param name="option">The option whose additional content should be uploaded</param>
        /// <remarks>only files within folder <i>‘hist'</i> are relevant for uploading option history.</remarks>
        void UploadOptionHistory(string zipPath, OptionData option);
    }
}
