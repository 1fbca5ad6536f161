using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// All data one file manipulation run works on.
  /// </summary>
  public class FileManipulationDataContext
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulationDataContext"/> class.
    /// </summary>
    /// <param name="availableExternalFilesToManipulate">the external files of the controller that may be manipulated</param>
    /// <param name="deviceController">the device controller</param>
    /// <param name="sourceOption">the option the manipulations come from</param>
    /// <param name="objectStore">the object store</param>
    /// <param name="fileManipulations">the file manipulations</param>
    /// <param name="fileManipulationSettings">the settings</param>
    /// <param name="targetFileResolver">resolves the target files</param>
    /// <param name="isLatestSoftwareOptionPack">true: files already manipulated are manipulated again</param>
    /// <param name="logger">the logger</param>
    public FileManipulationDataContext(
      IEnumerable<IExternalFile> availableExternalFilesToManipulate,
      IDeviceController deviceController,
      IOptionDescription sourceOption,
      IObjectStore objectStore,
      IEnumerable<FileManipulation> fileManipulations,
      FileManipulationSettings fileManipulationSettings,
      ITargetFileResolver targetFileResolver,
      bool isLatestSoftwareOptionPack,
      ILogger logger)
    {
      this.AvailableExternalFilesToManipulate = availableExternalFilesToManipulate ?? Enumerable.Empty<IExternalFile>();
      this.DeviceController = deviceController;
      this.SourceOption = sourceOption;
      this.ObjectStore = objectStore;
      this.FileManipulations = fileManipulations.ToList();
      this.FileManipulationSettings = fileManipulationSettings;
      this.TargetFileResolver = targetFileResolver;
      this.IgnoreExecutedFiles = isLatestSoftwareOptionPack;
      this.Logger = logger;
    }

    /// <summary>
    /// Gets the external files of the controller that may be manipulated.
    /// </summary>
    public IEnumerable<IExternalFile> AvailableExternalFilesToManipulate { get; private set; }

    /// <summary>
    /// Gets the device controller.
    /// </summary>
    public IDeviceController DeviceController { get; private set; }

    /// <summary>
    /// Gets the file manipulations.
    /// </summary>
    public IList<FileManipulation> FileManipulations { get; private set; }

    /// <summary>
    /// Gets the settings.
    /// </summary>
    public FileManipulationSettings FileManipulationSettings { get; private set; }

    /// <summary>
    /// Gets a value indicating whether files already manipulated are manipulated again.
    /// </summary>
    public bool IgnoreExecutedFiles { get; private set; }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    public ILogger Logger { get; private set; }

    /// <summary>
    /// Gets the object store.
    /// </summary>
    public IObjectStore ObjectStore { get; private set; }

    /// <summary>
    /// Gets the option the manipulations come from.
    /// </summary>
    public IOptionDescription SourceOption { get; private set; }

    /// <summary>
    /// Gets the target file resolver.
    /// </summary>
    public ITargetFileResolver TargetFileResolver { get; private set; }
  }
}
