using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.ToolBaseManagement.ExternalOffsetDriver.MdrJointOffsetIni;
using BelneVel.ToolBaseManagement.FileHandling;
using BelneVel.ToolBaseManagement.FileHandling.CustomDat;

namespace BelneVel.ToolBaseManagement.BackToModel
{
  /// <summary>
  /// Imports tools, bases and LDC data from $config.dat and $custom.dat into the model, using
  /// checksums kept on the controller to skip imports that are unchanged.
  /// </summary>
  public class BackToModelLogic
  {
    #region Constants and Fields
    public const string LastToolBaseBackToModelChecksumKey = "LastToolBaseBackToModelChecksum";
    public const string LastToolBaseRdcBackToModelChecksumKey = "LastToolBaseRdcBackToModelChecksum";
    private CoreUtil.Logging.IOutputWindow logger;
    private IntermediateModelBuilder modelBuilder;
    private IToolBaseManagement toolBaseManagement;
    private ITransactionService transactionService;
    #endregion

    #region Constructors and Destructors
    /// <summary>
    /// Initializes a new instance of the <see cref="BackToModelLogic"/> class.
    /// </summary>
    /// <param name="container">The container.</param>
    public BackToModelLogic(IContainer container)
    {
      Container = container;
    }
    #endregion

    #region Public Properties

    public IToolBaseManagement ToolBaseManagement
    {
      get { return toolBaseManagement ?? (toolBaseManagement = Container.Resolve<IToolBaseManagement>()); }
    }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    public CoreUtil.Logging.IOutputWindow Logger
    {
      get { return logger ?? (logger = CoreUtil.Logging.OutputWindow.GetInstance("BelneVel.ToolBaseManagement")); }
    }

    public IntermediateModelBuilder ModelBuilder
    {
      get { return modelBuilder ?? (modelBuilder = Container.Create<IntermediateModelBuilder>()); }
    }

    public ITransactionService TransactionService
    {
      get { return transactionService ?? (transactionService = Container.Resolve<ITransactionService>()); }
    }
    #endregion

    #region Properties

    #region IOC

    protected IContainer Container { get; set; }

    #endregion

    #endregion

    #region Public Methods
    /// <summary>
    /// Sets the last tool base back to model checksum.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <param name="configDat">The config dat object, usually provided by the B2M transfer task.</param>
    public static void SetLastToolBaseBackToModelChecksum(IDeviceController controller, IConfigDat configDat)
    {
      var checksum = configDat.GetToolBaseChecksum();
      // An empty checksum is never stored, so the next run counts as a first import and imports
      // again.
      if (string.IsNullOrEmpty(checksum))
        return;

      controller.PropertiesRoot.SetValue(LastToolBaseBackToModelChecksumKey, checksum);
    }

    /// <summary>
    /// Gets the last tool base back to model checksum.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <returns>The checksum, or empty string if missing.</returns>
    public static string GetLastToolBaseBackToModelChecksum(IDeviceController controller)
    {
      return controller.PropertiesRoot.GetValue(LastToolBaseBackToModelChecksumKey, string.Empty);
    }

    /// <summary>
    /// A null $custom.dat leaves the stored LDC checksum as it was.
    /// </summary>
    public static void SetLastToolBaseRdcBackToModelChecksum(IDeviceController controller, ICustomDat configDat)
    {
      if (configDat == null)
        return;

      var checksum = configDat.GetLdcChecksum();
      if (string.IsNullOrEmpty(checksum))
        return;

      controller.PropertiesRoot.SetValue(LastToolBaseRdcBackToModelChecksumKey, checksum);
    }

    public static string GetLastToolBaseRdcBackToModelChecksum(IDeviceController controller)
    {
      return controller.PropertiesRoot.GetValue(LastToolBaseRdcBackToModelChecksumKey, string.Empty);
    }

    /// <summary>
    /// Checks wether $config.dat was updated or not.
    /// In the case of an update - tool and base atoms are refactored to new values.
    /// Value of LDCs are refactored if $custom.dat was updated.
    /// </summary>
    /// <param name="controller">Device controller match to the $config.dat</param>
    /// <param name="configDat">$config.dat (provided by the B2M transfer task)</param>
    /// <param name="customDat">$custom.dat if exist (provided by the B2M transfer task)</param>
    /// <param name="forceImport">Forces the update of the tools and bases even if the controller was already initialized with the $config.dat</param>
    public void Run(IDeviceController controller, IConfigDat configDat, ICustomDat customDat, bool forceImport)
    {
      try
      {
        var checksum = GetLastToolBaseBackToModelChecksum(controller);
        var configWasUpdated = forceImport;

        // A missing stored checksum counts as changed, so the first import of a controller always
        // runs.
        configWasUpdated = configWasUpdated || string.IsNullOrEmpty(checksum) || !checksum.Equals(configDat.GetToolBaseChecksum());

        var ldcWasUpdated = false;
        // LDC changes are only checked when the tool/base data itself is unchanged; a full import
        // also refreshes LDC data and both checksums.
        if (!configWasUpdated && customDat != null)
        {
          var checksumRDC = GetLastToolBaseRdcBackToModelChecksum(controller);
          ldcWasUpdated |= string.IsNullOrEmpty(checksumRDC) || !checksumRDC.Equals(customDat.GetLdcChecksum());
        }

        // Without $custom.dat, unchanged $config.dat does not return here but falls through and
        // does nothing, since neither branch below applies.
        if (!configWasUpdated && customDat != null && !ldcWasUpdated)
        {
          Logger.Info("Skipped tool base import because $config.dat and $custom.dat was already imported");
          return;
        }

        var objectStore = controller.GetService<Syritia.ObjectStore.IObjectStore>();
        var atomizer = GetAtomizerForObjectStore(objectStore);
        if (configWasUpdated)
        {
          var model = ModelBuilder.BuildModel(configDat, customDat);
          Logger.Info("Intermediate model was created successfully");
          // Atomizing happens before the transaction, and the checksums are stored only
          // afterwards; if it throws, no checksum is saved and the next run retries.
          atomizer.Transform(model, controller);
          Logger.Info("Intermediate was atomized successfully");

          // Sizes and both checksums are committed together, so a stored checksum always matches
          // data that was actually applied.
          using (var transaction = new OsTrans(objectStore, "UpdateControllerToolBaseData"))
          {
            // Update tool/bases sizes
            UpdateToolsBasesSize(controller, configDat);

            SetLastToolBaseBackToModelChecksum(controller, configDat);

            SetLastToolBaseRdcBackToModelChecksum(controller, customDat);

            transaction.EndUpdate();
          }
        }
        else if (ldcWasUpdated)
        {
          // Read ldc data from custom.dat
          var ldcData = ModelBuilder.ReadToolsLdcs(configDat, customDat);
          Logger.Info("LdcData created successfully");

          atomizer.UpdateLdcData(ldcData, controller);
          Logger.Info("Intermediate was atomized successfully");

          using (var transaction = new OsTrans(objectStore, "UpdateControllerToolBaseData"))
          {
            SetLastToolBaseRdcBackToModelChecksum(controller, customDat);
            transaction.EndUpdate();
          }
        }
      }
      catch (ToolBaseBackToModelException e)
      {
        // Only ToolBaseBackToModelException is logged, and it is rethrown unchanged; other
        // exceptions pass through without logging.
        Logger.Error("ToolBaseBackToModel failed");
        Logger.Error(e.Message);
        throw;
      }
    }

    private IntermediateModelAtomizer GetAtomizerForObjectStore(Syritia.ObjectStore.IObjectStore objectStore)
    {
      // Commands are bound to the controller's object store, so the atomizer changes that store.
      var commandProvider = CommandProvider.GetInstance(objectStore);
      return new IntermediateModelAtomizer(Container.Resolve<AtomsServicesInterfaces.IAtomsServices>(),
                                           Container.Resolve<IToolBaseManagement>(),
                                           Container.Resolve<IMadaServicesFactory>(),
                                           Container.Resolve<ICooperationManager>(),
                                           commandProvider);
    }

    /// <summary>
    /// Updates the tools bases size.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <param name="configDat">The config dat.</param>
    private void UpdateToolsBasesSize(IDeviceController controller, IConfigDat configDat)
    {
      var controllerToolsCount = ToolBaseManagement.GetToolsCount(controller);
      var controllerBasesCount = ToolBaseManagement.GetBasesCount(controller);
      var configToolsCount = configDat.GetToolsSize();
      var configBasesCount = configDat.GetBasesSize();

      // The count is written only when tools or bases differ, leaving the controller untouched
      // when both already match.
      if (controllerToolsCount == configToolsCount && controllerBasesCount == configBasesCount)
        return;

      ToolBaseManagement.SetToolsBasesCount(controller, configToolsCount, configBasesCount);
      Logger.Info("Update tools/bases count for controller");
    }
    #endregion
  }
}
