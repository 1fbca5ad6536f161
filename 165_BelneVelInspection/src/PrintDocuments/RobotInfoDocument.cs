/*
 * Builds a printable robot-information page for one device controller. The constructor checks and
 * stores the services the page needs. InitializeDocument derives a project name from the
 * solution's connection string and collects the controllers of the controller's parent cell. It
 * then asks the robot-info data provider for the data and binds that data to a new RobotInfoPaper.
 * The page becomes Document only through the application dispatcher, so Document is null until
 * InitializeDocument has run. Display name and title share one resource string, and the icon is
 * loaded on its first read.
 */
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.PrintManager;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Inspection.Properties;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using BelneVel.Inspection.RobotInfo.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.Interfaces.PrintManager;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace BelneVel.Inspection.PrintDocuments
{
  public class RobotInfoDocument : IPrintableDocument, IPrintOperations
  {
    private readonly IRobotInfoDataProvider robotInfoDataProvider;
    private readonly IDeviceController deviceController;
    private readonly IFileAccess fileAccess;
    private readonly IKrlModelManager krlModelManager;
    private readonly Syritia.ObjectStore.IObjectStore objectStore;
    private readonly IContainer runTimeContainer;
    /// <summary>
    /// Cached icon image; null until Icon is first read.
    /// </summary>
    private BitmapSource icon;

    /// <summary>
    /// Every dependency is required: each null argument throws ArgumentNullException naming that
    /// parameter, checked in declaration order, before any field is assigned.
    /// </summary>
    public RobotInfoDocument(
      [JetBrains.Annotations.NotNull] Syritia.ObjectStore.IObjectStore objectStore,
      [JetBrains.Annotations.NotNull] IContainer runTimeContainer,
      [JetBrains.Annotations.NotNull] IDeviceController deviceController,
      [JetBrains.Annotations.NotNull] IRobotInfoDataProvider robotInfoDataProvider,
      [JetBrains.Annotations.NotNull] IFileAccess fileAccess,
      [JetBrains.Annotations.NotNull] IKrlModelManager krlModelManager)
    {
      if (objectStore == null)
      {
        throw new ArgumentNullException(nameof(objectStore));
      }

      if (runTimeContainer == null)
      {
        throw new ArgumentNullException(nameof(runTimeContainer));
      }

      if (deviceController == null)
      {
        throw new ArgumentNullException(nameof(deviceController));
      }

      if (robotInfoDataProvider == null)
      {
        throw new ArgumentNullException(nameof(robotInfoDataProvider));
      }

      if (fileAccess == null)
      {
        throw new ArgumentNullException(nameof(fileAccess));
      }

      if (krlModelManager == null)
      {
        throw new ArgumentNullException(nameof(krlModelManager));
      }

      this.objectStore = objectStore;
      this.runTimeContainer = runTimeContainer;
      this.deviceController = deviceController;
      this.robotInfoDataProvider = robotInfoDataProvider;
      this.fileAccess = fileAccess;
      this.krlModelManager = krlModelManager;
    }

    public string DisplayName => Resources.RobotInfoPaper;

    /// <summary>
    /// Null until InitializeDocument has run; it is assigned only on the application dispatcher.
    /// </summary>
    public FlowDocument Document { get; private set; }

    public IEnumerable<IPrintableDocument> Documents { get; }

    public string Title => Resources.RobotInfoPaper;

    public bool PrintHeaderAndFooter => true;

    public bool IsAppendix { get; }

    /// <summary>
    /// Loads the bitmap from the application's resources on the first read and keeps it in the
    /// field, so later reads return the same instance.
    /// </summary>
    public BitmapSource Icon => this.icon ?? (this.icon = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Inspection;component/Resources/RobotInformationPaper.png", UriKind.RelativeOrAbsolute)));

    public void InitializeDocument()
    {
      // Only the file name of the connection string, without folder or extension, becomes the
      // project name; for example a path ending in Cell1.sln gives Cell1.
      var solutionName = Path.GetFileNameWithoutExtension(this.objectStore.Solution.ConnectionString);
      var cell = this.deviceController.Parent as ICell;

      // The solution is cast with as, so SolutionInfoService is null when the solution does not
      // implement that interface.
      var projectInfo = new ProjectInfo
      {
        ProjectName = solutionName,
        SolutionInfoService = this.objectStore.Solution as Syritia.Components.ISolutionInfoService,
        DeviceControllers = cell.DeviceControllers
      };

      // All stored services and the project info go to the provider, whose result is the page's
      // DataContext.
      var robotInfoData = this.robotInfoDataProvider.ProvideRobotInfoData(this.objectStore, this.fileAccess, this.krlModelManager, this.runTimeContainer, this.deviceController, projectInfo);
      var robotInfoPaper = new RobotInfoPaper { DataContext = robotInfoData };

      // The assignment is queued at Loaded priority on the application dispatcher, and Wait blocks
      // until it has run, so the method returns only once Document is set.
      Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() => { this.Document = robotInfoPaper; })).Wait();
    }
  }
}
