using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;

namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
  /// <summary>
  /// Interface for extracting all files from FileUpdateAction management
  /// </summary>
  public interface IFileUpdateExternalFilesExtractor
  {
    /// <summary>
    /// Extracts all destination files specified in file update actions
    /// </summary>
    IEnumerable<FileManipulationError> ExtractProjectDestinationFiles(IList<FileUpdateAction> fileUpdateActions, IDeviceController deviceController, ITargetFileResolver targetFileResolver, IFileManipulationProgress progress, ILogger logger);

    /// <summary>
    /// Extracts all source files specified in file update actions
    /// </summary>
    IEnumerable<FileManipulationError> ExtractProjectSourceFiles(IList<FileUpdateAction> fileUpdateActions, IDeviceController deviceController, ITargetFileResolver targetFileResolver, IFileManipulationProgress progress, ILogger logger);

    /// <summary>
    /// Extracts all upgrade files specified in file update actions
    /// </summary>
    IEnumerable<FileManipulationError> ExtractUpgradeFiles(IList<FileUpdateAction> fileUpdateActions, string workingDirectory, IFileManipulationProgress progress);
  }
}
