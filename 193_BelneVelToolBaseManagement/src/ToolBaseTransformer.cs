/*
 * Generates tool and base data for a controller's robot into its $config.dat and $custom.dat
 * models, provided the UseToolCodegeneration flag is set and the firmware is at least 8.3. Process
 * validates and computes tool and base numbers, ensures $config.dat exists, builds an intermediate
 * controller model and writes it through ToolBaseFileGenerator. If OriginalToolBaseData holds a
 * snapshot for the controller, tools and bases whose frames are now empty are reported as warnings
 * or turned into an exception, depending on two ToolBaseManagement settings. Finally, a
 * back-to-model checksum is stored inside a transaction.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using Syritia.ObjectStore;
using Syritia.Archive;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Configuration;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.MeasurementDataAccessor;
using BelneVel.ToolBaseManagement.BackToModel;
using BelneVel.ToolBaseManagement.ToolBaseManagementService;

using BelneVel.ToolBaseManagement.FileHandling;
using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using BelneVel.ToolBaseManagement.FileHandling.CustomDat;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using System.IO;
using System.Collections.Generic;

namespace BelneVel.ToolBaseManagement
{
  public class ToolBaseTransformer : ITransformer<IDeviceController, IPlatformModel>
  {
    /// <summary>
    /// Holds snapshots of earlier tool and base data per controller, passed in through the
    /// constructor. After writing, it is used to detect frames that have been reset.
    /// </summary>
    private readonly OriginalToolBaseData originalToolBase;

    private IOutputWindow logger;

    public ToolBaseTransformer(
      IObjectStore objectStore,
      ITransactionService transactionService,
      IToolBaseManagement toolBaseManagement,
      ICooperationManager cooperationManager,
      IFileModelWrapperProvider fileModelWrapperProvider,
      IExternalFileProvider externalFileProvider,
      IMadaServicesFactory madaServicesFactory,
      IDefaultFileProvider defaultFileProvider,
      OriginalToolBaseData originalToolBase)
    {
      this.originalToolBase = originalToolBase;
      this.CooperationManager = cooperationManager;
      this.TransactionService = transactionService;
      this.ObjectStore = objectStore;
      this.ToolBaseManagement = toolBaseManagement;
      this.FileModelWrapperProvider = fileModelWrapperProvider;
      this.ExternalFileProvider = externalFileProvider;
      this.MadaServicesFactory = madaServicesFactory;
      this.DefaultFileProvider = defaultFileProvider;
    }

    public IExternalFileProvider ExternalFileProvider { get; private set; }

    public IFileModelWrapperProvider FileModelWrapperProvider { get; private set; }

    public IMadaServicesFactory MadaServicesFactory { get; private set; }

    public IObjectStore ObjectStore { get; private set; }

    public IToolBaseManagement ToolBaseManagement { get; private set; }

    public ICooperationManager CooperationManager { get; private set; }

    public ITransactionService TransactionService { get; private set; }

    public IDefaultFileProvider DefaultFileProvider { get; private set; }

    public IOutputWindow Logger => this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.ToolBaseManagement"));

    public void Process(IDeviceController controller, IPlatformModel model)
    {
      Version firmwareVersion = controller.GetFirmwareVersion();
      // A null firmware version also fails the >= comparison, so it is skipped too. The same
      // warning text is logged whether the flag or the version caused the skip.
      if (!CoreUtil.Configuration.AppSettings.Flag("UseToolCodegeneration") || !(firmwareVersion >= new Version(8, 3)))
      {
        this.Logger.Warning("Skipped tool/base codegeneration because 'UseToolCodegeneration' flag is missing");
      }
      else
      {
        // Unlike LoadDataDeterminationTransformer, this accepts any active kinematic machine
        // without an IsRobot check. The machine is passed to the model factory below.
        IKinematicMachine kinematicMachine = controller.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault<IKinematicMachine>();
        if (kinematicMachine == null)
        {
          this.Logger.Warning("Skipped tool/base codegeneration because no robot was found");
        }
        else
        {
          var numberManager = new BelneVel.ToolBaseManagement.FileHandling.ToolBaseNumberManager(this.ToolBaseManagement);
          // Validate runs before any file is opened, and the info message follows only if it
          // returns normally.
          numberManager.Validate(controller);
          this.Logger.Info("Tool and base numbers are valid");
          if (!ExternalFileProvider.FileExists(controller, "KRC:\\R1\\System\\$config.dat"))
          {
            this.Logger.Warning("The required file: {0} was not found", new object[1]
            {
              "KRC:\\R1\\System\\$config.dat"
            });
            // EnsureConfigDat returns true only when the CreateDefaultConfigDat flag is off. In
            // that case processing stops with the ConfigDatMissing resource message, which names
            // the controller.
            if (this.EnsureConfigDat(controller))
              throw new ToolBaseManagementException(Properties.Resources.ConfigDatMissing, new object[1]
              {
                controller.DefaultName()
              });
            this.Logger.Info("Default $config.dat was created, because flag CreateDefaultConfigDat was set in config", "KRC:\\R1\\System\\$config.dat");
          }
          // The wrapper is converted with as, so the result is null if it is not an IKrlDatModel.
          var configDatModel = (object) FileModelWrapperProvider.GetFileModel<BelneVel.Krl.CodeGeneration.KrlModuleModelWrapper>(controller, "KRC:\\R1\\System\\$config.dat", false) as IKrlDatModel;
          var configDat = new BelneVel.ToolBaseManagement.FileHandling.ConfigDat.ConfigDatImplementation(configDatModel);
          // The tool and base tables are sized from the current counts first. Then the struct
          // width for machine relations is set from the firmware-dependent maximum external
          // kinematic name length.
          configDat.SetToolsBasesSize(ToolBaseManagement.GetToolsCount(controller), ToolBaseManagement.GetBasesCount(controller));
          int maxExternalKinematicNameLength = MachineConstants.GetMaxExternalKinematicNameLength(controller.GetFirmwareVersion());
          configDat.UpdateStructsWithMachineRelation(maxExternalKinematicNameLength);
          var customDat = new BelneVel.ToolBaseManagement.FileHandling.CustomDat.CustomDatImplementation((object) this.FileModelWrapperProvider.GetFileModel<BelneVel.Krl.CodeGeneration.KrlModuleModelWrapper>(controller, "KRC:\\STEU\\Mada\\$custom.dat", false) as IKrlDatModel);
          // Numbers are computed after validation and before the intermediate model is created
          // from the controller and kinematic machine.
          numberManager.ComputeToolAndBaseNumbers(controller);
          var typeResolver = MachineTypeResolverFactory.GetMachineTypeResolver(controller, this.MadaServicesFactory);
          var transformer = new BelneVel.ToolBaseManagement.FileHandling.ObjectTransformer(ToolBaseManagement, typeResolver, CooperationManager);
          // Measurement data is looked up through a hashed path provider built on the controller's
          // parent, which is cast to ICell.
          IMeasurementDataAccessor measurementDataAccessor = new BelneVel.MadaConfiguration.MeasurementDataAccessor.MeasurementDataAccessor(controller, this.ObjectStore, new HashedPathProvider((BelneVel.Atoms.ICell) controller.Parent));
          var factory = new BelneVel.ToolBaseManagement.FileHandling.IntermediateModel.IntermediateModelFactory(ToolBaseManagement, measurementDataAccessor, CooperationManager, transformer);
          BelneVel.ToolBaseManagement.FileHandling.IntermediateModel.Controller controllerModel = factory.CreateModel(controller, kinematicMachine);
          var fileGenerator = new BelneVel.ToolBaseManagement.FileHandling.ToolBaseFileGenerator();
          // The generator writes the intermediate model into both the $config.dat and $custom.dat
          // models.
          fileGenerator.WriteModelToFile(configDat, customDat, controllerModel);
          // The reset check runs only when a snapshot exists, and Contains is tested first because
          // the indexer would create an empty one. The two settings are independent, so warnings
          // can be logged and the exception can still be thrown afterwards.
          if (this.originalToolBase.Contains(controller))
          {
            ToolBaseData original = this.originalToolBase[controller];
            var messageLogger = new MessageLogger("General", "BelneVel.ToolBaseManagement.Properties.Resources");
            if (!this.ToolBaseManagement.IsMessageSuppressedOnToolBaseReset)
              NotifyUserOfFrameResets(controller.DefaultName(), configDat, original, messageLogger);
            if (!this.ToolBaseManagement.IsCodeCompletionEnabledOnToolBaseReset)
              BreakCodegenDueFrameReset(controller.DefaultName(), configDat, original);
          }
          // The checksum is stored in its own transaction, named SetLastToolBaseChecksum, and
          // committed at once. This step is not reached when BreakCodegenDueFrameReset throws.
          using (ILandaliaTransaction transaction = TransactionService.GetTransaction("SetLastToolBaseChecksum", true))
          {
            BackToModelLogic.SetLastToolBaseBackToModelChecksum(controller, configDat);
            transaction.Commit();
          }
        }
      }
    }

    /// <summary>
    /// Adds a warning for each snapshot tool or base whose frame at the same index now reads as
    /// reset, passing name, index and controller name as arguments. Machines are checked
    /// differently: a null machine definition or one with an empty Root is reported, and an
    /// exception from GetMachineDef is not caught here. Messages are only collected in the logger,
    /// and nothing is thrown.
    /// </summary>
    public static void NotifyUserOfFrameResets(
      string controllerName,
      [NotNull] IConfigDat currentConfigDat,
      [NotNull] ToolBaseData original,
      [NotNull] IMessageLogger messageLogger)
    {
      if (currentConfigDat == null)
        throw new ArgumentNullException(nameof (currentConfigDat));
      if (original == null)
        throw new ArgumentNullException(nameof (original));
      if (messageLogger == null)
        throw new ArgumentNullException(nameof (messageLogger));
      if (currentConfigDat == null)
        throw new ArgumentNullException(nameof (currentConfigDat));
      foreach (ToolBaseObject tool in original.Tools.Values.Where<ToolBaseObject>((Func<ToolBaseObject, bool>) (originalTool => ToolBaseTransformer.FrameWasReset(new Func<int, Frame>(currentConfigDat.GetToolData), originalTool.Index))))
        messageLogger.AddWarning("ToolRemovementDetected", new object[3]
        {
          tool.Name,
          tool.Index,
          controllerName
        });
      foreach (ToolBaseObject @base in original.Bases.Values.Where<ToolBaseObject>((Func<ToolBaseObject, bool>) (originalBase => ToolBaseTransformer.FrameWasReset(new Func<int, Frame>(currentConfigDat.GetBaseData), originalBase.Index))))
        messageLogger.AddWarning("BaseRemovementDetected", new object[3]
        {
          @base.Name,
          @base.Index,
          controllerName
        });
      foreach (ToolBaseObject toolBaseObject in original.Machines.Values)
      {
        var machineDef = currentConfigDat.GetMachineDef(toolBaseObject.Index);
        if (machineDef == null || machineDef.Root.IsEmpty)
          messageLogger.AddWarning("MachineRemovementDetected", new object[3]
          {
            toolBaseObject.Name,
            toolBaseObject.Index,
            controllerName
          });
      }
    }

    /// <summary>
    /// Throws on the first snapshot tool whose frame is now reset, and looks at bases only if no
    /// tool was reset; machines are not checked. For example, if the snapshot holds a tool at index
    /// 3 and GetToolData(3) returns an empty frame, a ToolBaseManagementException is raised with
    /// key ToolRemovementDetected and arguments (name, 3, controller name), and no base is
    /// examined.
    /// </summary>
    public static void BreakCodegenDueFrameReset(
      string controllerName,
      [NotNull] IConfigDat currentConfigDat,
      [NotNull] ToolBaseData original)
    {
      if (currentConfigDat == null)
        throw new ArgumentNullException(nameof (currentConfigDat));
      if (original == null)
        throw new ArgumentNullException(nameof (original));
      if (currentConfigDat == null)
        throw new ArgumentNullException(nameof (currentConfigDat));
      foreach (ToolBaseObject tool in original.Tools.Values.Where<ToolBaseObject>((Func<ToolBaseObject, bool>) (originalTool => ToolBaseTransformer.FrameWasReset(new Func<int, Frame>(currentConfigDat.GetToolData), originalTool.Index))))
        throw new ToolBaseManagementException("ToolRemovementDetected", new object[3]
        {
          tool.Name,
          tool.Index,
          controllerName
        });
      foreach (ToolBaseObject @base in original.Bases.Values.Where<ToolBaseObject>((Func<ToolBaseObject, bool>) (originalBase => ToolBaseTransformer.FrameWasReset(new Func<int, Frame>(currentConfigDat.GetBaseData), originalBase.Index))))
        throw new ToolBaseManagementException("BaseRemovementDetected", new object[3]
        {
          @base.Name,
          @base.Index,
          controllerName
        });
    }

    /// <summary>
    /// Reads the frame at the given index with the given selector. Either an empty frame or any
    /// exception from the selector counts as a reset.
    /// </summary>
    private static bool FrameWasReset(Func<int, Frame> frameSelector, int index)
    {
      try
      {
        Frame frame = frameSelector(index);
        return frame.IsEmpty;
      }
      catch (Exception ex)
      {
        return true;
      }
    }

    /// <summary>
    /// Returns true when the caller must fail because default creation is disabled, and false
    /// otherwise. With the flag set, the default $config.dat stream for the controller type and
    /// firmware is copied into a new archive file in the object store and registered as an external
    /// file of type ConfigDat. If no default stream is available, it returns false without creating
    /// anything.
    /// </summary>
    private bool EnsureConfigDat(IDeviceController deviceController)
    {
      if (!CoreUtil.Configuration.AppSettings.Flag("CreateDefaultConfigDat"))
        return true;
      Stream defaultFile = this.DefaultFileProvider.GetDefaultFile("KRC:\\R1\\System\\$config.dat", deviceController.ControllerType, deviceController.FirmwareVersion);
      if (defaultFile == null)
        return false;
      IArchiveFile destinationFile = ExternalFilesUtilities.CreateArchiveFile(this.ObjectStore, "KRC\\R1\\System\\$config.dat", deviceController, false);
      ExternalFilesUtilities.CopyFiles(defaultFile, destinationFile);
      ExternalFileManifest manifest = new ExternalFileManifest("Mada", "Copy", "KRC:\\R1\\System\\$config.dat", "None", "None", null, ExternalFileAdditionType.ConfigDat);
      new AddExternalFileCommand(this.ObjectStore).Execute(deviceController, manifest, destinationFile, "KRC:\\R1\\System\\$config.dat");
      return false;
    }
  }
}
