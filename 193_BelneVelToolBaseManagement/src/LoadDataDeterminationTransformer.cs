/*
 * Fills the load data determination section of a controller's $config.dat with the load name, mode
 * and result of each tool, workpiece and undefined-tool reference. Process runs only when the
 * UseToolCodegeneration flag is set and the controller firmware supports extended load data. It
 * first sizes and clears the section, then writes entries by reference index. If no active robot
 * kinematic is found, only a warning is logged, but the sizing and clearing have already happened
 * by then.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using Syritia.Archive;

using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CodeGeneration;
using BelneVel.Krl.CodeGeneration;

using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using Syritia.ObjectStore;

namespace BelneVel.ToolBaseManagement
{
  public class LoadDataDeterminationTransformer : ITransformer<IDeviceController, IPlatformModel>
  {
    private readonly IFileModelWrapperProvider fileModelWrapperProvider;

    private readonly IToolBaseManagement toolBaseManagement;

    private BelneVel.CoreUtil.Logging.IOutputWindow logger;

    public LoadDataDeterminationTransformer(
      [NotNull] IToolBaseManagement toolBaseManagement,
      [NotNull] IFileModelWrapperProvider fileModelWrapperProvider)
    {
      // Both dependencies are required, so a null argument fails at construction rather than later
      // in Process.
      this.toolBaseManagement = toolBaseManagement ?? throw new ArgumentNullException("toolBaseManagement");
      this.fileModelWrapperProvider = fileModelWrapperProvider ?? throw new ArgumentNullException("fileModelWrapperProvider");
    }

    public void Process(IDeviceController item, IPlatformModel model)
    {
      if (!CoreUtil.Configuration.AppSettings.Flag("UseToolCodegeneration") || !this.IsRequired(item))
        return;
      IConfigDat configDat = this.GetConfigDat(item);
      configDat.SetLoadDataDeterminationSize(configDat.GetToolsSize());
      configDat.ClearLoadDataDeterminationData();
      // Only an active kinematic machine with IsRobot set counts. The first such device serves
      // purely as a presence check, and its value is not read further.
      IKinematicMachine kinematicMachine = item.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault<IKinematicMachine>((Func<IKinematicMachine, bool>) (machine => machine.IsRobot));
      if (kinematicMachine != null)
      {
        // External TCP references are skipped. The others are cast to IFrameTcpBaseReference to
        // reach Index and the load fields, which are written at that index.
        foreach (ITcpReference tcpReference in this.toolBaseManagement.GetAllTcpReferences(item).Where<ITcpReference>((Func<ITcpReference, bool>) (x => x.Type != TcpReferenceType.ExternalTcp)))
        {
          configDat.SetToolLoadName(((IFrameTcpBaseReference) tcpReference).Index, ((IFrameTcpBaseReference) tcpReference).LoadName);
          configDat.SetToolLoadMode(((IFrameTcpBaseReference) tcpReference).Index, ((IFrameTcpBaseReference) tcpReference).LoadMode);
          configDat.SetToolLoadResult(((IFrameTcpBaseReference) tcpReference).Index, ((IFrameTcpBaseReference) tcpReference).LoadResult);
        }
        // Workpiece references are written through the same SetToolLoad methods, each at its own
        // Index, with no type filter.
        foreach (IFrameReference allWorkpieceReference in this.toolBaseManagement.GetAllWorkpieceReferences(item))
        {
          configDat.SetToolLoadName(allWorkpieceReference.Index, allWorkpieceReference.LoadName);
          configDat.SetToolLoadMode(allWorkpieceReference.Index, allWorkpieceReference.LoadMode);
          configDat.SetToolLoadResult(allWorkpieceReference.Index, allWorkpieceReference.LoadResult);
        }
        // Undefined tools come last and are filtered and cast like the TCP references above.
        foreach (ITcpReference tcpReference in this.toolBaseManagement.GetAllUndefinedTools(item).Where<ITcpReference>((Func<ITcpReference, bool>) (x => x.Type != TcpReferenceType.ExternalTcp)))
        {
          configDat.SetToolLoadName(((IFrameTcpBaseReference) tcpReference).Index, ((IFrameTcpBaseReference) tcpReference).LoadName);
          configDat.SetToolLoadMode(((IFrameTcpBaseReference) tcpReference).Index, ((IFrameTcpBaseReference) tcpReference).LoadMode);
          configDat.SetToolLoadResult(((IFrameTcpBaseReference) tcpReference).Index, ((IFrameTcpBaseReference) tcpReference).LoadResult);
        }
      }
      else
      {
        Logger.Warning("Skipped load data determination generation because robot was not found");
      }
    }

    /// <summary>
    /// Created lazily on first use and then cached in the logger field.
    /// </summary>
    public CoreUtil.Logging.IOutputWindow Logger => this.logger ?? (this.logger = CoreUtil.Logging.OutputWindow.GetInstance("BelneVel.ToolBaseManagement"));

    /// <summary>
    /// Opens the $config.dat file model for the controller through the wrapper provider and wraps
    /// it. The double cast through object makes the conversion to IKrlDatModel a run-time cast.
    /// </summary>
    private IConfigDat GetConfigDat(IDeviceController controller) => new BelneVel.ToolBaseManagement.FileHandling.ConfigDat.ConfigDatImplementation((IKrlDatModel) (object) this.fileModelWrapperProvider.GetFileModel<BelneVel.Krl.CodeGeneration.KrlModuleModelWrapper>(controller, "KRC:\\R1\\System\\$config.dat", false));

    private bool IsRequired(IDeviceController controller)
    {
      try
      {
        // A null firmware version, or an ArgumentException while reading it, means the step is not
        // required, so Process returns without changes.
        Version firmwareVersion = controller.GetFirmwareVersion();
        return firmwareVersion != null && ToolBaseManagementService.ToolBaseHelper.IsExtendedLoadDataSupported(firmwareVersion);
      }
      catch (ArgumentException ex)
      {
        return false;
      }
    }
  }
}
