using System.Collections.Generic;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
  /// <summary>
  /// Collects the external files from option source and destination xml before every daily project backup to preserve changed external files from project unzip
  /// </summary>
  public interface IFileUpdateExternalFilesCollector
  {
    /// <summary>
    /// Collects the files to be opened from option xml's results's source and destination files. After that it is possible to stop robot controller sources
    /// </summary>
    /// <param name="deviceController"> the controller the option refers to</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="targetFileResolver">target file resolver</param>
    /// <param name="fileManipulationErrors">the error list (being extended with found errors)</param>
    /// <param name="progress">for progress update</param>
    /// <param name="logger">destination where to write logging messages to</param>
    void Collect(IDeviceController deviceController, IObjectStore objectStore, ITargetFileResolver targetFileResolver, IList<FileManipulationError> fileManipulationErrors, IFileManipulationProgress progress, [NotNull] ILogger logger);
  }
}
