/*
 * Generates controller files for external offset drivers during code generation. After a firmware
 * and robot check, it builds a driver model from the device controller and writes it into a new
 * mdrJointOffset.ini and an extended copy of motiondrv.ini. Both are registered as temp-file build
 * results that get copied to their deployment paths. When the UseToolCodegeneration app setting is
 * set, it also writes joint-device entries into the controller's $config.dat. I/O errors are
 * wrapped in a TransformationFailedException whose message key is the name of a Resources property
 * and whose argument is the deployment path.
 */
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.ToolBaseManagement;
using BelneVel.ToolBaseManagement.Analyzers;
using BelneVel.ToolBaseManagement.ExternalOffsetDriver.ConfigDat;
using BelneVel.ToolBaseManagement.ExternalOffsetDriver.MdrJointOffsetIni;
using BelneVel.ToolBaseManagement.FileHandling;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Configuration;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.Krl.CodeGeneration;
using BelneVel.ToolBaseManagement.Contracts;
using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using BelneVel.ToolBaseManagement.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security;

namespace BelneVel.ToolBaseManagement.ExternalOffsetDriver
{
  public class ExternalOffsetTransformer : ITransformer<IDeviceController, IPlatformModel>
  {
    #region Constants

    /// <summary>
    /// Target path of the generated driver-instance file; AddBuildResult puts it in the manifest
    /// and uses it as the error message argument.
    /// </summary>
    public const string MdrJointOffsetIniDeploymentPath = @"Config:\User\Common\MotionDrivers\mdrJointOffset.ini";

    /// <summary>
    /// Used both to find an existing copy in the controller archive in GetMotionDrvIni and as the
    /// deployment target of the extended copy.
    /// </summary>
    public const string MotionDrvIniDeploymentPath = @"Config:\User\Common\MotionDrivers\motiondrv.ini";

    #endregion

    #region Member
    /// <summary>
    /// Supplies the fallback motiondrv.ini for the controller type and firmware when the archive
    /// has none.
    /// </summary>
    private readonly IDefaultFileProvider defaultFileProvider;
    private IOutputWindow logger;
    private ITraceLogger traceLogger;
    #endregion

    #region Construction
    /// <summary>
    /// externalFileProvider must not be null; the other two providers are stored as given, and the
    /// model builder is always created here.
    /// </summary>
    public ExternalOffsetTransformer(IFileModelWrapperProvider fileModelWrapperProvider,
      IDefaultFileProvider defaultFileProvider,
      [NotNull] IExternalFileProvider externalFileProvider)
    {
      if (externalFileProvider == null) throw new ArgumentNullException("externalFileProvider");

      this.defaultFileProvider = defaultFileProvider;
      FileModelWrapperProvider = fileModelWrapperProvider;
      ExternalFileProvider = externalFileProvider;
      ModelBuilder = new ExternalOffsetDriverModelBuilder();
    }
    #endregion

    #region Properties

    public IFileModelWrapperProvider FileModelWrapperProvider { get; set; }

    public IOutputWindow Logger
    {
      get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.ToolBaseManagement")); }
    }

    public ITraceLogger TraceLogger
    {
      get { return traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType())); }
    }

    internal IExternalFileProvider ExternalFileProvider { get; }

    internal ExternalOffsetDriverModelBuilder ModelBuilder { get; }

    #endregion

    #region public methods

    /// <summary>
    /// The steps run in order, and any exception stops the remaining ones. Firmware outside the
    /// accepted range returns without any log. A controller with no IKinematicMachine among its
    /// active devices returns after a trace warning.
    /// </summary>
    public void Process(IDeviceController deviceController, IPlatformModel model)
    {
      if (!ValidVersion(deviceController)) return;
      var robot = deviceController.ActiveDevices.OfType<IKinematicMachine>().FirstOrDefault();
      if (robot == null)
      {
        TraceLogger.Warning("Skipped external offset codegeneration because no robot was found.");
        return;
      }

      var driverModel = ModelBuilder.BuildModel(deviceController);
      AddMdrJointOffsetIniFile(model, driverModel);
      UpdateMotionDrvIni(model, deviceController, driverModel);

      // This flag gates only the $config.dat step; both ini build results were already added to
      // the model above.
      if (!AppSettings.Flag("UseToolCodegeneration"))
      {
        Logger.Warning("Skipped EO  driver $config.dat codegeneration because 'UseToolCodegeneration' flag is missing");
        return;
      }

      UpdateConfigDat(deviceController, driverModel);
    }

    /// <summary>
    /// Prefers the controller's archived motiondrv.ini when the external provider reports that it
    /// exists, and otherwise asks the default provider for the file matching the controller type
    /// and firmware version. Returns null when the archive lookup yields no file object, so callers
    /// must handle null.
    /// </summary>
    internal static Stream GetMotionDrvIni([NotNull] IDeviceController deviceController, [NotNull] IDefaultFileProvider defaultFileProvider, [NotNull] IExternalFileProvider externalFileProvider)
    {
      if (deviceController == null) throw new ArgumentNullException("deviceController");
      if (defaultFileProvider == null) throw new ArgumentNullException("defaultFileProvider");
      if (externalFileProvider == null) throw new ArgumentNullException("externalFileProvider");
      
      if(externalFileProvider.FileExists(deviceController, MotionDrvIniDeploymentPath))
      {
        return externalFileProvider.GetArchiveFile(deviceController, MotionDrvIniDeploymentPath)?.OpenRead();
      }

      return defaultFileProvider.GetDefaultFile(MotionDrvIniDeploymentPath, deviceController.ControllerType, deviceController.FirmwareVersion);
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Saves the ini to a fresh temp file and registers it as a FileCopy build result for
    /// MdrJointOffsetIniDeploymentPath. A failure to create the temp file maps to
    /// EoDriverErrorCreatingTempFile, and save failures of the three caught types map to
    /// EoDriverErrorWritingDriverInstances. Other exception types pass through unwrapped.
    /// </summary>
    private static void AddBuildResult(IPlatformModel model, IMdrJointOffsetIni mdrJointOffsetIni)
    {
      string fileName;
      try
      {
        fileName = Path.GetTempFileName();
      }
      catch (IOException e)
      {
        throw CreateTransformationFailedException(() => Resources.EoDriverErrorCreatingTempFile, MdrJointOffsetIniDeploymentPath, e);
      }

      try
      {
        mdrJointOffsetIni.Save(fileName);
      }
      catch (NotSupportedException e)
      {
        throw CreateTransformationFailedException(() => Resources.EoDriverErrorWritingDriverInstances, MdrJointOffsetIniDeploymentPath, e);
      }
      catch (SecurityException e)
      {
        throw CreateTransformationFailedException(() => Resources.EoDriverErrorWritingDriverInstances, MdrJointOffsetIniDeploymentPath, e);
      }
      catch (IOException e)
      {
        throw CreateTransformationFailedException(() => Resources.EoDriverErrorWritingDriverInstances, MdrJointOffsetIniDeploymentPath, e);
      }

      var buildResultInfo = new ExternalFileManifest
      {
        AdditionType = ExternalFileAdditionType.FileCopy,
        ActionParameter = MdrJointOffsetIniDeploymentPath
      };
      model.AddBuildResults(new List<IBuildResult> { new BuildResult(true, fileName, buildResultInfo) });
    }

    private static void AddMdrJointOffsetIniFile(IPlatformModel model, ExternalOffsetDriverModel externalOffsetDriverModel)
    {
      var eoDriverIniFile = new MdrJointOffsetIniFile();
      // The whole ini is filled in memory before anything is written to disk.
      WriteExternalOffsetModelToFileModel(externalOffsetDriverModel, eoDriverIniFile);
      AddBuildResult(model, eoDriverIniFile);
    }

    /// <summary>
    /// Example: passing () =&gt; Resources.EoDriverErrorSavingSettings gives the MessageKey
    /// "EoDriverErrorSavingSettings" in this assembly's Resources. The deployment path is the only
    /// message argument, and the caught exception is kept as the inner exception.
    /// </summary>
    private static TransformationFailedException CreateTransformationFailedException<TProperty>(Expression<Func<TProperty>> expression, string deploymentPath, Exception innerException)
    {
      return new TransformationFailedException(
        new MessageInfo
        {
          MessageKey = GetPropertyNameAsString(expression),
          MessageResource = "BelneVel.ToolBaseManagement.Properties.Resources",
          MessageArguments = new List<string> { deploymentPath }
        }, innerException);
    }

    private static string GetPropertyNameAsString<TProperty>(Expression<Func<TProperty>> expression)
    {
      // The lambda body must be a plain member access such as Resources.X; any other expression
      // shape makes this cast throw InvalidCastException.
      return ((MemberExpression)expression.Body).Member.Name;
    }

    private static void WriteExternalOffsetModelToFileModel(ExternalOffsetDriverModel driverModel, IMdrJointOffsetIni offsetFile)
    {
      // Drivers flagged IsStatic get no section in this file, whereas ConfigDatUpdater goes
      // through every driver in the model.
      foreach (var driver in driverModel.Drivers.Where(eo => !eo.IsStatic))
        offsetFile.SetDevice(driver);
    }

    private FileStream CreateMotionDrvIniStream(IPlatformModel model, IDeviceController deviceController)
    {
      var motionDrvIniFileName = Path.GetTempFileName();
      // The temp file is opened read/write while other openers may only read it; the stream is
      // returned still open and is closed by UpdateMotionDrvIni.
      var motionDrvStream = File.Open(motionDrvIniFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
      using (var eoDriverFile = GetMotionDrvIni(deviceController, defaultFileProvider, ExternalFileProvider))
      {
        // A null source is only logged, so the temp file starts empty when WriteDriverInstances
        // runs.
        if (eoDriverFile == null)
        {
          TraceLogger.Warning("Got no valid stream for the \"{0}\" file. Transformer generates empty file only with EO-Device section.", MotionDrvIniDeploymentPath);
        }

        if (eoDriverFile != null)
          StreamCopy.CopyStream(eoDriverFile, motionDrvStream);
      }

      // The copy leaves the position at the end, so the stream is rewound for the extender to
      // start at the beginning.
      motionDrvStream.Seek(0, SeekOrigin.Begin);

      var buildResultInfo = new ExternalFileManifest
      {
        AdditionType = ExternalFileAdditionType.FileCopy,
        ActionParameter = MotionDrvIniDeploymentPath
      };

      // The temp file is registered as a build result here, before the extender writes to it.
      model.AddBuildResults(new List<IBuildResult> { new BuildResult(true, motionDrvIniFileName, buildResultInfo) });

      return motionDrvStream;
    }

    private void UpdateConfigDat(IDeviceController deviceController, ExternalOffsetDriverModel externalOffsetDriverModel)
    {
      // The controller's $config.dat is loaded through the wrapper provider at
      // ToolBaseConstants.ConfigDatPath.
      var configDat = new ConfigDatImplementation(FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(deviceController, ToolBaseConstants.ConfigDatPath, false) as IKrlDatModel);
      // Validation runs before the updater, so an invalid driver usage throws before
      // ConfigDatUpdater changes $config.dat.
      ValidateExternalOffsetDriverUsages(deviceController);
      var updater = new ConfigDatUpdater(configDat);
      updater.Update(externalOffsetDriverModel);
    }

    private void UpdateMotionDrvIni(IPlatformModel model, IDeviceController deviceController, ExternalOffsetDriverModel externalOffsetDriverModel)
    {
      var extender = new MotionDrvIniExtender();
      FileStream motionDrvStream = null;
      // UnauthorizedAccessException, IOException and NotSupportedException from creating, copying
      // or extending the stream all map to EoDriverErrorSavingSettings. The finally block closes
      // whatever stream was returned, whether writing succeeded or not.
      try
      {
        motionDrvStream = CreateMotionDrvIniStream(model, deviceController);
        extender.WriteDriverInstances(motionDrvStream, externalOffsetDriverModel);
      }
      catch (UnauthorizedAccessException e)
      {
        throw CreateTransformationFailedException(() => Resources.EoDriverErrorSavingSettings, MotionDrvIniDeploymentPath, e);
      }
      catch (IOException e)
      {
        throw CreateTransformationFailedException(() => Resources.EoDriverErrorSavingSettings, MotionDrvIniDeploymentPath, e);
      }
      catch (NotSupportedException e)
      {
        throw CreateTransformationFailedException(() => Resources.EoDriverErrorSavingSettings, MotionDrvIniDeploymentPath, e);
      }
      finally
      {
        motionDrvStream?.Close();
      }
    }

    private void ValidateExternalOffsetDriverUsages(IDeviceController deviceController)
    {
      // The check runs only for firmware versions the analyzer marks as needing it, and only when
      // a rob-root kinematic exists. In that case, any external offset driver connection the
      // analyzer reports as invalid for that kinematic fails code generation with
      // EoDriverInvalidUsageCodeGenerationFailed.
      if (!ExternalOffsetDriverRobRootAnalyzer.IsAnalysisRequired(deviceController.FirmwareVersion)) return;

      var robRootKin = ExternalOffsetDriverRobRootAnalyzer.GetRobRootKinematic(deviceController);
      if (robRootKin == null) return;

      var brokenConnections = ExternalOffsetDriverRobRootAnalyzer.GetInvalidConnections(deviceController.Connections.OfType<IExternalOffsetDriverConnection>(), robRootKin);
      if (brokenConnections.Any())
        throw new TransformationFailedException(new MessageInfo
                                                {
                                                  MessageKey = "EoDriverInvalidUsageCodeGenerationFailed",
                                                  MessageResource = "BelneVel.ToolBaseManagement.Properties.Resources"
                                                });
    }

    private bool ValidVersion(IDeviceController deviceController)
    {
      try
      {
        // An empty firmware version, or one the parser rejects with ArgumentException, counts as
        // invalid. Otherwise the result is whether the version falls in the range "[8.5;" as
        // VersionRangeParser reads it.
        if (string.IsNullOrEmpty(deviceController.FirmwareVersion)) return false;

        var vrp = new VersionRangeParser();
        return vrp.IsInRange(deviceController.FirmwareVersion, "[8.5;");
      }
      catch (ArgumentException)
      {
        return false;
      }
    }
    #endregion
  }
}
