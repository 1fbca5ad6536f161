/*
 * Builds one catalog file of the kind chosen by Configuration.CatalogType and reports how many
 * elements could not be generated. CreateNewCatalog hands off to a per-type builder. The machine,
 * drive and drive-kinematic builders open a new solution in the shared object store, then walk
 * MADA folders, motor/servo file groups or existing drives. For each entry they create a domain
 * object inside a transaction, let a MADA atomizer fill it from parsed files, and finally save and
 * close the solution. A failure on a single element is logged and counted rather than rethrown,
 * and the counts come back as an ErrorInfo that CreateNewCatalog turns into an exception. The raw
 * type skips the object store: it copies the configured source trees into a working directory and
 * zips them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CatalogGeneratorConsole.Configuration;
using BelneVel.CatalogGeneratorConsole.ErrorHandling;
using BelneVel.CatalogGeneratorConsole.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.AccessRightImporter;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.CatalogGeneration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.MadaConfiguration.Tracing;
using JetBrains.Annotations;

namespace BelneVel.CatalogGeneratorConsole.Implementation
{
  /// <summary>
  /// One instance serves one generation run. Configuration, the object store and the folder filter
  /// are fixed at construction, while the solution inside ObjectStore is opened and closed several
  /// times in sequence, so builders must not overlap.
  /// </summary>
  public class CreateNewCatalogLogic : LightWeightService, ICreateNewCatalogLogic, IDisposable
  {
    /// <summary>
    /// Path fragments that exclude MADA folders and raw source directories. The constructor
    /// replaces null with an empty list. Each entry gets a trailing backslash before matching, so
    /// "Sub" matches "C:\Root\Sub\M1" but not "C:\Root\Subway\M1".
    /// </summary>
    readonly List<string> filter;
    /// <summary>
    /// Used for the existence check on the drive default value file.
    /// </summary>
    readonly IFileSystemAccess fileSystemAccess;
    IDictionary<string, KinematicInformation> knownKinematics;
    string unzippedImagesPath;
    /// <summary>
    /// Filled on first use by the KinematicReferences property.
    /// </summary>
    IKinematicReferencesProvider kinematicReferences;
    /// <summary>
    /// Filled on first use by the AccessRightsManager property; it stays null if the service
    /// provider has no such service.
    /// </summary>
    IAccessRightsManager accessRightsManager;

    /// <summary>
    /// Resolved from the service provider on every access rather than cached. It supplies the
    /// default catalog directories and the known-kinematics lookup used by GetKinematicInformation.
    /// </summary>
    internal IProductInformationProvider ProductInformationProvider
    {
      get
      {
        return ServiceProvider.GetServiceSafe<IProductInformationProvider>();
      }
    }

    public CreateNewCatalogLogic(IServiceProvider serviceProvider, CatalogGeneratorConfiguration configuration)
      : this(serviceProvider, configuration, null)
    {
    }

    /// <summary>
    /// Resolves the object store once and hooks its SolutionSaving event. As a result, every
    /// Solution.Save call made by this class first runs ObjectStore.Validate.
    /// </summary>
    public CreateNewCatalogLogic(IServiceProvider serviceProvider, CatalogGeneratorConfiguration configuration, List<string> filter)
      : base(serviceProvider)
    {
      ObjectStore = serviceProvider.GetServiceSafe<IObjectStore>();
      ObjectStore.Solution.SolutionSaving += (s, e) => ObjectStore.Validate(true);


      Configuration = configuration;

      // Replacing null here lets FilterMadaFolders and CopyMadaFiles call filter.Any without a
      // null check.
      this.filter = filter ?? new List<string>();
      fileSystemAccess = new FileSystemAccess();
    }

    /// <summary>
    /// Result of the last CreateNewCatalog call: null when every element was generated, otherwise
    /// the failure count and result kind.
    /// </summary>
    internal ErrorInfo ErrorResult { get; private set; }

    private IDictionary<string, KinematicInformation> KnownKinematics
    {
      get
      {
        if (knownKinematics == null)
        {
          if (Configuration.CatalogType == CatalogType.KinematicMachine)
          {
            var path = Path.Combine(Path.GetDirectoryName(typeof(CreateNewCatalogLogic).Assembly.Location), Constants.KnownRobotsFile);
            knownKinematics = GetKnownRobots(path);
          }
          else if (Configuration.CatalogType == CatalogType.ExtKin)
          {
            var path = Path.Combine(Path.GetDirectoryName(typeof(CreateNewCatalogLogic).Assembly.Location), Constants.KnownExtKinFile);
            knownKinematics = GetKnownExternalKinematics(path);
          }
        }

        return knownKinematics;
      }
    }



    private CatalogGeneratorConfiguration Configuration { get; set; }

    /// <summary>
    /// Cached lazily with GetService, so this can be null. CreateKinematicMachineWithDrive,
    /// CreateKinematicMachineAndAdd2Folder and SetAccessRight all pass it on or cast it.
    /// </summary>
    private IAccessRightsManager AccessRightsManager
    {
      get
      {
        return this.accessRightsManager ?? ( this.accessRightsManager = this.ServiceProvider.GetService<IAccessRightsManager>() );
      }
    }

    private IObjectStore ObjectStore { get; set; }

    /// <summary>
    /// Entry point. It builds the shared parameters factory and connector, runs the builder that
    /// matches CatalogType, logs the elapsed time, and throws a program exception carrying the
    /// error count and catalog name when the builder returned an ErrorInfo. Exceptions thrown
    /// inside a builder propagate unchanged.
    /// </summary>
    public void CreateNewCatalog()
    {
      var parametersFactory = new ParametersFactory(PropertiesAccessorFactory.GetInstance(ObjectStore), this.ServiceProvider.GetService<IAccessRightsManager>());
      var connector = new ObjectStoreConnector(ObjectStore);

      var stopwatch = Stopwatch.StartNew();

      // Misc and Raw ignore the factory and connector. DriveKinematic builds its own connector.
      // Any other value, including DrivesChain, reaches the default branch and throws.
      switch (Configuration.CatalogType)
      {
        case CatalogType.KinematicMachine:
        case CatalogType.ExtKin:
          this.ErrorResult = this.CreateMachineCatalog(connector, parametersFactory);
          break;
        case CatalogType.Drive:
          this.ErrorResult = this.CreateDriveCatalog(connector, parametersFactory);
          break;
        case CatalogType.DriveKinematic:
          this.ErrorResult = this.CreateDriveKinematicCatalog(parametersFactory);
          break;
        case CatalogType.Misc:
          this.ErrorResult = this.CreateMiscCatalog();
          break;
        case CatalogType.Raw:
          this.ErrorResult = this.CreateRawCatalog();
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      LogHelper.WriteInfo(string.Format("Creating the complete catalog took '{0}'", stopwatch.Elapsed));

      // Only the file name is used, and only in the log and exception messages.
      var catalogName = Path.GetFileName(Configuration.CatalogPath);

      if (ErrorResult != null)
      {
        throw MessageHelper.CreateException(ExceptionSource.Program, ErrorResult.CatalogGeneratorResult, ErrorResult.ErrorCount.ToString(), catalogName);
      }

      LogHelper.WriteInfo(string.Format("All elements of catalog '{0}' generated successfully.", catalogName));
    }

    /// <summary>
    /// Always returns null, because failures here are not counted. An exception from loading or
    /// adding propagates before Save and Close run.
    /// </summary>
    private ErrorInfo CreateMiscCatalog()
    {
      this.CreateNewCatalogSolution();
      MiscDescriptions miscDescriptions = MiscDescriptions.Load(Configuration.MadaRootPath);
      this.AddObjects(miscDescriptions);
      ObjectStore.Solution.Save();
      ObjectStore.Solution.Close();

      return null;
    }

    /// <summary>
    /// Adds every described object inside one transaction. Objects are grouped by their Folder
    /// value so that each folder path is resolved or created once. Each object whose created domain
    /// type is an IPhysicalObject gets its default name, load data, tool TCPs, geometric frames and
    /// an optional 16x16 icon before it is added to its folder.
    /// </summary>
    private void AddObjects(MiscDescriptions miscDescriptions)
    {
      if (miscDescriptions.Objects.Any())
      {
        using (OsTrans transaction = new OsTrans(ObjectStore, "Adding content"))
        {
          foreach (var contents in miscDescriptions.Objects.GroupBy(o => o.Folder))
          {
            var folder = this.CreateCatalogFolder(contents.Key);

            foreach (var content in contents)
            {
              // Types that do not produce an IPhysicalObject give null here and are skipped
              // without a log entry.
              var physicalObject = this.ObjectStore.DomainObjectManager.CreateDomainObject(content.Type, content.Name) as IPhysicalObject;
              if (physicalObject != null)
              {
                physicalObject.SetDefaultName(content.Name);
                physicalObject.DefaultLoadData = content.LoadData;

                foreach (var tcp in content.Tcps)
                {
                  var toolsTcp = physicalObject.ToolsTcp.AddNew();
                  toolsTcp.DisplayName = tcp.Name;
                  toolsTcp.Offset = tcp.Offset;
                  toolsTcp.DefaultLoadData = tcp.DefaultLoadData;
                }

                foreach (var @base in content.Bases)
                {
                  var geometricFrame = physicalObject.GeometricFrames.AddNew();
                  geometricFrame.DisplayName = @base.Name;
                  geometricFrame.Offset = @base.Offset;
                }

                if (content.Icon != null)
                {
                  // A relative icon path is resolved against the description's own path, for
                  // example "img\a.ico" under "C:\Misc" becomes "C:\Misc\img\a.ico". A missing
                  // file simply leaves the object without an icon.
                  var imagePath = Path.IsPathRooted(content.Icon) ? content.Icon : Path.Combine(miscDescriptions.Path, content.Icon);
                  if (File.Exists(imagePath))
                  {
                    DefaultImageAttribute.SetValue(physicalObject, new Icon(imagePath, 16, 16));
                  }
                }

                folder.Add(physicalObject as IObject);
              }
            }
          }

          // Reached only after every object in every group was added.
          transaction.EndUpdate();
        }
      }
    }

    /// <summary>
    /// Searches breadth-first from the root; the queue is named stack. A folder that qualifies as a
    /// machine folder is collected and its subfolders are not searched, so machine folders never
    /// nest in the result. Shallower folders come first. A missing root makes
    /// Directory.GetDirectories throw.
    /// </summary>
    internal IList<string> LookingForMadaFolders(string theRootPath)
    {
      var madaFolders = new List<string>();
      var stack = new Queue<string>();
      stack.Enqueue(theRootPath);

      while (stack.Count != 0)
      {
        var path = stack.Dequeue();

        if (IsMachineFolder(path))
        {
          madaFolders.Add(path);
        }
        else
        {
          foreach (var subDir in Directory.GetDirectories(path))
          {
            stack.Enqueue(subDir);
          }
        }
      }

      return madaFolders;
    }

    /// <summary>
    /// Keeps the input order and writes one warning per excluded folder. An empty filter returns a
    /// copy of the input.
    /// </summary>
    internal IList<string> FilterMadaFolders(IList<string> folders)
    {
      List<string> filteredFolders = new List<string>(folders.Count);

      foreach (var folder in folders)
      {
        // The extension Contains overload compares case-insensitively, so "sub" also excludes
        // "...\SUB\...".
        if (filter.Any(f => folder.Contains(f.TrimEnd('\\') + @"\", StringComparison.InvariantCultureIgnoreCase)))
        {
          LogHelper.WriteWarning("Machine {0} skipped due to filter settings.", 101, folder);
          continue;
        }

        filteredFolders.Add(folder);
      }

      return filteredFolders;
    }

    /// <summary>
    /// A machine folder needs both the config subdirectory and the MADA subdirectory. In the MADA
    /// subdirectory it must hold either exactly one .dat file of any name, or exactly two .dat
    /// files that are each the machine file or the robcor file. Zero, three or more .dat files
    /// reject the candidate.
    /// </summary>
    private static bool IsMachineFolder(string candidate)
    {
      var configSubFolder = Path.Combine(candidate, Constants.RobotConfigSubDirectory);
      if (!Directory.Exists(configSubFolder)) //Check whether this is a machine folder
        return false;

      var folder = Path.Combine(candidate, Constants.RobotMadaSubDirectory);

      if (!Directory.Exists(folder))
        return false;

      var fileNames = Directory.GetFiles(folder, "*.dat");
      if (fileNames.Length == 1)
      {
        return true;
      }

      if (fileNames.Length != 2)
      {
        return false;
      }

      return fileNames.All(
        fi =>
          fi.EndsWith(Constants.MachineDatFileName, StringComparison.InvariantCultureIgnoreCase) ||
          fi.EndsWith(Constants.RobcorDatFileName, StringComparison.InvariantCultureIgnoreCase));
    }


    /// <summary>
    /// Prefers the known material name and otherwise falls back to the trafo name with its voltage
    /// suffix removed. Slashes of either kind become underscores. For example, with ki null, "AB
    /// 10/2 400" becomes "AB 10/2" and then "AB 10_2".
    /// </summary>
    private static string GetMachineName([NotNull] string trafoName, KinematicInformation ki)
    {
      if (trafoName == null)
      {
        throw new ArgumentNullException("trafoName");
      }

      var name = ki == null ? GetMaterialNameWithoutVoltage(trafoName) : (ki.MaterialName ?? GetMaterialNameWithoutVoltage(trafoName));

      return name.Replace('/', '_').Replace('\\', '_');
    }

    /// <summary>
    /// Creates one single-axis kinematic machine per drive of an existing drive catalog. Unlike the
    /// machine catalog, this path requires DriveCatalogPath and throws before any solution is
    /// created when it is missing. All machines share one transaction, and the solution is saved
    /// and closed in the finally block even when an exception escapes.
    /// </summary>
    private ErrorInfo CreateDriveKinematicCatalog(ParametersFactory parametersFactory)
    {
      var connector = new ObjectStoreConnector(ObjectStore);
      var driveCatalog = this.GetDriveCatalog();

      if (driveCatalog == null)
      {
        throw new InvalidOperationException("For generating the DriveKinematic catalog, the DriveCatalogPath has to be configured");
      }

      this.CreateNewCatalogSolution();

      try
      {
        using (OsTrans osTrans = new OsTrans(ObjectStore, "Adding DriveKinematic"))
        {
          var errors = this.CreateMachineForMotorAndAddToCatalog(parametersFactory, connector, driveCatalog);
          osTrans.EndUpdate();
          return errors;
        }
      }
      finally
      {
        ObjectStore.Solution.Save();
        ObjectStore.Solution.Close();
      }
    }

    /// <summary>
    /// Loads motor and servo files with a KRC2011 parsing context and groups them by motor. It then
    /// creates one drive per group directly in the working catalog's root. Files left over after
    /// grouping are not turned into drives. A failed group is logged and counted, optionally pauses
    /// for a key press, and does not stop the loop. The result is null when no group failed.
    /// </summary>
    private ErrorInfo AddDriveElementsToCatalog(
      IParametersFactory parametersFactory,
      IObjectStoreConnector connector,
      IProvideDriveDefaultValues driveDefaultValueProvider)
    {
      // GetParsingContext is reached here with CatalogType Drive, KinematicMachine or ExtKin. It
      // is Drive when building a drive catalog, and one of the other two when
      // GetOrCreateDriveCatalog builds a temporary drive catalog.
      var parsingContext = this.GetParsingContext(EnvironmentInfo.KRC2011);
      var motorServoFileLoader = new MotorServoFileLoader(
        this.Configuration.MadaRootPath,
        this.Configuration.MotorFilesPath,
        this.Configuration.ServoFilesPath,
        parsingContext);

      IList<MotorServoFileGroup> motorServoFileGroups;
      IList<MotorFile> remainingMotorFiles;
      IList<ServoFile> remainingServoFiles;
      MotorServoFileGrouping.GroupFilesByMotor(
          motorServoFileLoader.GetFiles<MotorFile>(), 
          motorServoFileLoader.GetFiles<ServoFile>(),
          out motorServoFileGroups,
          out remainingMotorFiles,
          out remainingServoFiles);

      var madaAtomizerFactory = new MadaAtomizerFactory(
          parsingContext,
          motorServoFileLoader,
          parametersFactory,
          connector,
          null,
          this.ServiceProvider,
          driveDefaultValueProvider);

      int errorCounter = 0;
      foreach (var group in motorServoFileGroups)
      {
        try
        {
          this.CreateDriveAndAdd2Folder(group, madaAtomizerFactory, ObjectStore.Solution.WorkingCatalog, driveDefaultValueProvider);
        }
        catch (Exception ex)
        {
          LogHelper.WriteError("### Error generate drive catalog element ! Message: {0}", 16151, ex.Message);
          Program.Log.WriteException(ex);

          if (Configuration.WaitForKeyOnEachError)
          {
            this.WaitForKey("Wait for Key ......");
          }

          errorCounter++;
        }
      }
      if (errorCounter != 0)
      {
        return new ErrorInfo(errorCounter, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
      }
      return null;
    }

    /// <summary>
    /// Creates the drive under the given name, also uses that name as its display name, and returns
    /// whatever folder.Add hands back, cast with as.
    /// </summary>
    private IDrive AddDriveToCatalogFolder(IComposite folder, string name)
    {
      var drive = (IDrive)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IDrive), name);
      drive.DisplayName = name;
      return folder.Add((IObject)drive) as IDrive;
    }

    /// <summary>
    /// Iterates only the direct IDrive children of the drive catalog. Each machine is built from
    /// the single-axis template, added to the working catalog root, and then gets the configured
    /// catalog version on its module type. Failures are counted per drive, just as in
    /// AddDriveElementsToCatalog.
    /// </summary>
    private ErrorInfo CreateMachineForMotorAndAddToCatalog(
      ParametersFactory parametersFactory,
      ObjectStoreConnector connector,
      ICatalog driveCatalog)
    {
      int errorCounter = 0;
      var path = this.GetSingleAxisTemplatePath();

      foreach (var drive in driveCatalog.Children.OfType<IDrive>())
      {
        try
        {
          var machine = this.CreateKinematicMachineWithDrive(path, connector, parametersFactory, drive);
          ObjectStore.Solution.WorkingCatalog.Add((IObject)machine);
          machine.ModuleType.Version = new Version(Configuration.CatalogVersion);
        }
        catch (Exception ex)
        {
          LogHelper.WriteError("### Error generate kinematic with drive ! Message: {0}", 14151, ex.Message);
          Program.Log.WriteException(ex);

          if (Configuration.WaitForKeyOnEachError)
          {
            this.WaitForKey("Wait for Key ......");
          }

          errorCounter++;
        }
      }

      if (errorCounter != 0)
      {
        return new ErrorInfo(errorCounter, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
      }
      return null;
    }

    /// <summary>
    /// The template lives under the entry assembly's directory. The result is null only when that
    /// directory name cannot be determined.
    /// </summary>
    private string GetSingleAxisTemplatePath()
    {
      var location = Assembly.GetEntryAssembly().Location;
      location = Path.GetDirectoryName(location);
      return location != null ?
        Path.Combine(location, @"Templates\KinematicMachines\INTERNAT\MADA\KRC4\ExternalKinematic\KinematicMachine1Node") : null;
    }

    /// <summary>
    /// Builds one external-kinematic machine around an existing drive. It copies the compatibility
    /// settings from the configuration, loads the template MADA with the configured motor, servo
    /// and supply paths, imports it as a parallel kinematic numbered ET1, and points every
    /// kinematic node at the drive. It then drops two KRC requirement properties and imports access
    /// rights. The caller adds the result to the catalog.
    /// </summary>
    private IKinematicMachine CreateKinematicMachineWithDrive(
      string madaPath,
      IObjectStoreConnector connector,
      IParametersFactory parametersFactory,
      IDrive drive)
    {
      var version = this.GetKrcVersion();

      var kinematicMachine = (IKinematicMachine)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IKinematicMachine));
      kinematicMachine.DisplayName = drive.Name;
      // With CatalogType DriveKinematic the resource lookup never reads the folder name, so
      // passing null is harmless and yields the motor-as-machine icon.
      kinematicMachine.Image = this.GetImageIconFromLocalResource(null);

      kinematicMachine.SetFirmwareType(this.Configuration.FirmwareType);
      Program.Log.WriteInfo(string.Format("Compatiblity for {0} set to firmware type {1}", drive.Name, this.Configuration.FirmwareType));

      kinematicMachine.SetFirmwareVersion(this.Configuration.FirmwareVersion);
      Program.Log.WriteInfo("Compatiblity for " + drive.Name + " set to firmware version " + this.Configuration.FirmwareVersion);

      kinematicMachine.SetControllerGeneration(this.Configuration.ControllerGeneration);
      Program.Log.WriteInfo(string.Format("Compatiblity for {0} set to controller generation {1}", drive.Name, this.Configuration.ControllerGeneration));

      // Uses the KRC version from GetKrcVersion, which fills in missing version parts, instead of
      // the one GetParsingContext builds.
      var ec = new ParsingEnvironmentContext(
          "KRC",
          version,
          EnvironmentInfo.KRC2011,
          "ExternalKinematic");

      var madaFileLoader = ExternalKinematicFileLoader.Load(
          madaPath,
          this.Configuration.MotorFilesPath,
          this.Configuration.ServoFilesPath,
          this.Configuration.SupplyFilesPath,
          ec,
          MadaLogger.GetInstance());

      // No drive catalog and no drive default value provider are given, because the drive is
      // attached explicitly in the loop below instead of being looked up.
      var madaAtomizer = new MadaAtomizerFactory(
          ec,
          madaFileLoader,
          parametersFactory,
          connector,
          null,
          this.ServiceProvider,
          null).GetAtomizer(kinematicMachine);

      var contextInfo = new ContextInfo();
      contextInfo.Add("KinematicType", KinematicTypeEnum.Parallel);
      contextInfo.Add("KinematicNumber", "ET1");

      madaAtomizer.ImportMada(contextInfo);
      kinematicMachine.Version = version;

      // Every node gets the same drive, so a template with several nodes would share one drive.
      foreach (IKinematicNode node in kinematicMachine.KinematicNodes)
      {
        node.MasterDrive = drive;
      }

      RemoveIntermediateCircuitVoltage(kinematicMachine);
      RemoveRequiredBallastResistorPack(kinematicMachine);

      var ai =
        new AccessRightImporterFactory(ec, parametersFactory, this.AccessRightsManager, PropertiesAccessorFactory.GetInstance(ObjectStore))
          .GetImporter(kinematicMachine);
      ai.ImportAccessRights();

      return kinematicMachine;
    }

    /// <summary>
    /// Does nothing when the property is absent, so it is safe to call on machines whose import did
    /// not create it.
    /// </summary>
    private static void RemoveIntermediateCircuitVoltage(IKinematicMachine kinematicMachine)
    {
        var property = kinematicMachine.PropertiesRoot.GetProperty("Mada/Krc/RequiredIntermediateCircuitVoltage");
        if (property != null)
        {
            property.Remove();
        }
    }

      /// <summary>
      /// Same pattern as RemoveIntermediateCircuitVoltage, applied to the ballast resistor
      /// requirement.
      /// </summary>
      private static void RemoveRequiredBallastResistorPack(IKinematicMachine kinematicMachine)
    {
      var property = kinematicMachine.PropertiesRoot.GetProperty("Mada/Krc/RequiredBallastResistorPack");
      if (property != null)
      {
        property.Remove();
      }
    }

    /// <summary>
    /// Reads KrcVersion and pads it with ".0" when it has fewer than two dots, so "8.3" becomes
    /// "8.3.0" and "8.3.1" is left unchanged. Any parse failure is rethrown as a FormatException
    /// with the original as inner exception. A missing setting yields 8.3.0.0.
    /// </summary>
    private Version GetKrcVersion()
    {
      Version version;

      if (Configuration.KrcVersion != null)
      {
        try
        {
          var value = Configuration.KrcVersion;
          if (value.ToCharArray().Count(c => c == '.') < 2)
          {
            value += ".0"; // Version class will not accept arguments like "8.3"
          }

          version = new Version(value);
        }
        catch (Exception ex)
        {
          throw new FormatException("KrcVersion has an invalid format !", ex);
        }
      }
      else
      {
        version = new Version(8, 3, 0, 0);
      }
      return version;
    }

    /// <summary>
    /// Creates a machine whose object name has slashes replaced by underscores while the display
    /// name keeps the raw name, so "A/B" gets name "A_B" and display name "A/B". Both the module
    /// type version and the machine version are set to CatalogVersion. The cast throws if the
    /// folder is not a domain catalog folder.
    /// </summary>
    private IKinematicMachine AddMachineToCatalogFolder(IFolder folder, string name)
    {
      var version = new Version(Configuration.CatalogVersion);
      var machine = (IKinematicMachine)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IKinematicMachine), name.Replace('/', '_').Replace('\\', '_'));
      ((IDomainCatalogFolder)folder).Contents.Add(machine);

      machine.DisplayName = name;
      machine.ModuleType.Version = version;
      machine.Version = version;

      return machine;
    }

    /// <summary>
    /// Resolves a folder path below the working catalog, creating missing levels. Backslashes and
    /// slashes both separate levels and empty parts are dropped, so "Robots\Small/" walks "Robots"
    /// then "Small", and an empty or null-free blank name returns the working catalog itself. An
    /// existing entry with a matching name that is not a folder makes the cast throw.
    /// </summary>
    private IFolder CreateCatalogFolder(string name)
    {
      var parts = name.Replace("\\", "/").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
      IFolder folder = ObjectStore.Solution.WorkingCatalog;

      // The flag records whether this call opened the transaction, and it is handed back to the
      // commit or rollback so that a call made inside a caller's transaction stays part of it.
      bool bInTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf("CreateFolder");
      try
      {
        foreach (var part in parts)
        {
          if (folder.Contains(part))
          {
            folder = (IFolder)folder[part];
          }
          else
          {
            folder = folder.AddFolder(part);
          }
        }

        ObjectStore.CurrentTransactionDomain.CommitTransaction(bInTransaction);
        return folder;
      }
      catch (Exception)
      {
        ObjectStore.CurrentTransactionDomain.RollbackTransaction(bInTransaction);
        throw;
      }
    }

    /// <summary>
    /// Creates one drive for a motor/servo group and imports its MADA data inside a transaction
    /// that is rolled back and rethrown on any failure. Without a default value provider the motor
    /// id becomes the name and the material number is empty. The catalog root's version is set to
    /// CatalogVersion each time a drive is added.
    /// </summary>
    private void CreateDriveAndAdd2Folder(
      MotorServoFileGroup group,
      IMadaAtomizerFactory atomizerFactory,
      IComposite folder,
      IProvideDriveDefaultValues driveDefaultValueProvider)
    {
      bool bInTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf("CreateDrive");
      try
      {
        var driveName = driveDefaultValueProvider == null
          ? group.MotorId
          : driveDefaultValueProvider.GetName(group.MotorId);

        var drive = this.AddDriveToCatalogFolder(folder, driveName);
        drive.Vendor = this.Configuration.Vendor;
        drive.MaterialNumber = driveDefaultValueProvider == null
          ? string.Empty
          : driveDefaultValueProvider.GetMaterialNumber(group.MotorId);

        drive.PersistOriginalName(drive);

        var cat = drive.Root() as ICatalog;
        if (cat != null)
        {
          cat.Version = new Version(Configuration.CatalogVersion);
        }

        var madaAtomizer = atomizerFactory.GetAtomizer(drive);

        var contextProperties = new ContextInfo();
        contextProperties.Add("MotorServoGroup", group);

        // A plain Drive catalog passes no KinematicType. A temporary drive catalog built for a
        // machine catalog passes Serial for robots and Parallel for external kinematics.
        if (this.Configuration.CatalogType == CatalogType.KinematicMachine)
        {
          contextProperties.Add("KinematicType", KinematicTypeEnum.Serial);
        }

        if (this.Configuration.CatalogType == CatalogType.ExtKin)
        {
          contextProperties.Add("KinematicType", KinematicTypeEnum.Parallel);
        }

        contextProperties.Add("MachineVendor", @"BelneVel - drive for custom applications");

        madaAtomizer.ImportMada(
          contextProperties);

        ObjectStore.CurrentTransactionDomain.CommitTransaction(bInTransaction);
        LogHelper.WriteInfo("Successfully added drive '{0}' to catalog.", 101, drive.Name);
      }
      catch (Exception)
      {
        ObjectStore.CurrentTransactionDomain.RollbackTransaction(bInTransaction);
        throw;
      }
    }

    /// <summary>
    /// Save and Close run in the finally block, so a partly filled drive catalog is still written
    /// when an exception escapes.
    /// </summary>
    private ErrorInfo CreateDriveCatalog(ObjectStoreConnector connector, ParametersFactory parametersFactory)
    {
      this.CreateNewCatalogSolution();

      try
      {
        return this.AddDriveElementsToCatalog(parametersFactory, connector, this.GetDriveDefaultValueProvider());
      }
      finally
      {
        ObjectStore.Solution.Save();
        ObjectStore.Solution.Close();
      }
    }

    /// <summary>
    /// Core of the machine catalog. For every filtered MADA folder it loads the files through a
    /// partial loader, reads the trafo name, looks up the kinematic information and creates the
    /// machine, passing the other variants of the same robot as montage variants. Load or name
    /// failures and creation exceptions count as ordinary errors. Machines missing from the known
    /// list, when unknown machines are not allowed, count separately.
    /// </summary>
    private ErrorInfo AddAllMachineElementsToCatalog(
      IParametersFactory parametersFactory,
      IObjectStoreConnector connector,
      ICatalog driveCatalog)
    {
      int count = 0;
      int errorCounter = 0;
      int notGeneratedTrafos = 0;

      IEnvironmentContext loadingContext = GetParsingContext(EnvironmentInfo.KRC2011);

      IList<string> allMadaFolders = FilterMadaFolders(LookingForMadaFolders(Configuration.MadaRootPath));
      // Keyed by robot path: asking for one folder loads file loaders for all variant folders of
      // that robot, and ChildIds then lists those variant folders.
      PartialLoader<IMadaFileLoader> partialDataLoader
        = new PartialLoader<IMadaFileLoader>(
            MachineVariant.GetRobotPath,
            rb => MachineVariant.SelectVariantsInformationForRobot(rb, allMadaFolders, f => GetMadaFileLoader(loadingContext, f)),
                                             DisposeFileLoader
            );

      foreach (var fullMadaPath in allMadaFolders)
      {
        Stopwatch codeTime = new Stopwatch();
        codeTime.Start();
        LogHeader();

        // Null means the loader could not be built; GetMadaFileLoader has already logged why.
        IMadaFileLoader madaFileLoader = partialDataLoader.GetData(fullMadaPath);
        if (madaFileLoader == null)
        {
          if (Configuration.WaitForKeyOnEachError)
          {
              WaitForKey("Wait for Key ......");
          }
          errorCounter++;
        }
        else
        {
          LogHelper.WriteInfo("Parse Mada path to get trafo name... {0}", 100, fullMadaPath);
          // This call sits outside the try block, so an exception while reading the trafo name is
          // not counted and leaves the whole method.
          string trafoName = GetTrafoNameFromMachinePath(loadingContext, madaFileLoader);
          if (string.IsNullOrEmpty(trafoName))
          {
            if (Configuration.WaitForKeyOnEachError)
            {
                WaitForKey("Wait for Key ......");
            }
            errorCounter++;
          }
          else
          {
            KinematicInformation ki = GetKinematicInformation(trafoName, fullMadaPath);
            if (ki == null)
            {
              LogHelper.WriteError("### Error creation of unknown machine {0} is not allowed!", 15110, trafoName);
              if (Configuration.WaitForKeyOnEachError)
              {
                  WaitForKey("Wait for Key ......");
              }
              notGeneratedTrafos++;
            }
            else
            {
              try
              {
                // The variant list excludes the current folder and names each sibling by its trafo
                // name without voltage suffix. Because it is built inside the try, a failing
                // sibling counts as an error for this folder.
                this.CreateKinematicMachineAndAdd2Folder(parametersFactory, connector, loadingContext, madaFileLoader, ki, driveCatalog, fullMadaPath,
                                                MachineVariant.GetVariantsInfo(
                                                  partialDataLoader.ChildIds.Where(v => !string.Equals(v, fullMadaPath))
                                                                  .Select(variant => new MachineVariant(
                                                                      variant,
                                                                      GetMaterialNameWithoutVoltage(
                                                                          GetTrafoNameFromMachinePath(loadingContext, partialDataLoader.GetData(variant))
                                                                          ))
                                                                  )));

                count++;
              }
              catch (Exception ex)
              {
                LogHelper.WriteError("### Error create kinematic machine from {0}! Message: {1}", 15151, fullMadaPath, ex.Message);
                Program.Log.WriteException(ex);

                if (Configuration.WaitForKeyOnEachError)
                {
                    WaitForKey("Wait for Key ......");
                }
                errorCounter++;
              }
            }
          }
        }

        codeTime.Stop();
        LogHelper.WriteInfo(string.Format("Creating the robot took '{0}'", codeTime.Elapsed));

          // count grows only on success, so the solution is saved after the 41st successful
          // machine and then again after every further 41.
          if (count > 40)
          {
            LogHeader();
            LogHelper.WriteInfo("Doing a  pre save");
            ObjectStore.Solution.Save();
            count = 0;
          }
        }

    // When both kinds of failure occur, only the unknown-machine count is reported, because it is
    // the more serious result.
    if (notGeneratedTrafos != 0)
    {
      return new ErrorInfo(notGeneratedTrafos, CatalogGeneratorResult.LeastOneImportantCatalogElementNotGenerated);
    }

    if (errorCounter != 0)
    {
      return new ErrorInfo(errorCounter, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
    }
    return null;
    }

    /// <summary>
    /// Cached after first resolution. GetServiceSafe is used here, unlike the plain GetService used
    /// for the access rights manager.
    /// </summary>
    public IKinematicReferencesProvider KinematicReferences
    {
      get
      {
        return kinematicReferences ?? (kinematicReferences = ServiceProvider.GetServiceSafe<IKinematicReferencesProvider>());
      }
    }

    private void DisposeFileLoader(IEnumerable<IMadaFileLoader> items)
    {
    }

    /// <summary>
    /// The drive catalog is obtained first because that step opens and closes its own solution in
    /// the same store. Only after it has finished is the new target catalog solution created. Robot
    /// catalogs get the product's default directories up front, and the solution is saved and
    /// closed even if building fails.
    /// </summary>
    private ErrorInfo CreateMachineCatalog(ObjectStoreConnector connector, ParametersFactory parametersFactory)
    {
      var driveCatalog = GetOrCreateDriveCatalog(connector, parametersFactory);

      this.CreateNewCatalogSolution();

      ErrorInfo errorInfo;
      try
      {
        if (this.Configuration.CatalogType == CatalogType.KinematicMachine)
        {
          foreach (var directory in ProductInformationProvider.DefaultDirectories)
          {
            this.CreateCatalogFolder(directory);
          }
        }

        errorInfo = this.AddAllMachineElementsToCatalog(parametersFactory, connector, driveCatalog);
      }
      finally
      {
        ObjectStore.Solution.Save();
        ObjectStore.Solution.Close();
      }

      return errorInfo;
    }

    /// <summary>
    /// Creates and fills one machine inside a transaction. The folder is resolved first in its own
    /// transaction. Product data from the kinematic information is then applied, and optional
    /// values are written only when they are positive or non-blank. Next come the references, the
    /// MADA import, Properties.xml, MetaData.xml and the access rights. Any exception rolls back
    /// and is rethrown to the caller, which counts it.
    /// </summary>
    private void CreateKinematicMachineAndAdd2Folder(
      IParametersFactory parametersFactory,
      IObjectStoreConnector connector,
      IEnvironmentContext loadingContext,
      IMadaFileLoader madaFileLoader,
      KinematicInformation ki,
      ICatalog driveCatalog,
      string madaPath,
      MachineMontageVariantsInfo MachineMontageVariants
      )
    {
      var folder = CreateCatalogFolder(ki.Folder);

      bool bInTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf("CreateMachine");

      try
      {
        var trafoName = ki.TrafoName;


        IKinematicMachine machine = AddMachineToCatalogFolder(folder, trafoName);
        machine.Vendor = this.Configuration.Vendor;
        // Replaces the raw trafo name that AddMachineToCatalogFolder used as display name.
        machine.DisplayName = GetMachineName(trafoName, ki);

        machine.SetFirmwareType(this.Configuration.FirmwareType);
        Program.Log.WriteInfo(string.Format("Compatiblity for {0} set to firmware type {1}", trafoName, this.Configuration.FirmwareType));

        machine.SetFirmwareVersion(this.Configuration.FirmwareVersion);
        Program.Log.WriteInfo("Compatiblity for " + trafoName + " set to firmware version " + this.Configuration.FirmwareVersion);

        machine.SetControllerGeneration(this.Configuration.ControllerGeneration);
        Program.Log.WriteInfo(string.Format("Compatiblity for {0} set to controller generation {1}", trafoName, this.Configuration.ControllerGeneration));

        // The folder icon is preferred. For robot catalogs the resource lookup returns null, so a
        // robot without an Icon folder keeps the default image.
        var imageIcon = this.GetImageIconFromFolder(madaPath) ?? this.GetImageIconFromLocalResource(madaPath);
        if (imageIcon != null)
        {
          machine.Image = imageIcon;
        }

        machine.ProductName = trafoName;

        if (!string.IsNullOrEmpty(ki.ArticleNumber))
        {
          machine.SerialNumber = ki.ArticleNumber;
        }

        if (ki.Payload > 0)
        {
          machine.PropertiesRoot.SetValue("Payload", ki.Payload);
        }

        if (ki.Range > 0)
        {
          machine.PropertiesRoot.SetValue("Range", ki.Range);
        }

        if (!string.IsNullOrWhiteSpace(ki.Series))
        {
          machine.PropertiesRoot.SetValue("Series", ki.Series);
        }

        if (!string.IsNullOrWhiteSpace(ki.ProductFamily))
        {
          machine.PropertiesRoot.SetValue("ProductFamily", ki.ProductFamily);
        }

        if (ki.Weight > 0)
        {
          machine.PropertiesRoot.SetValue("Weight", ki.Weight);
        }

        // Reference data adds PreferredRdc and an AdditionalComponents array.
        // SetAdditionalComponents later appends entries from Properties.xml to that array rather
        // than replacing it.
        var reference = this.KinematicReferences.GetReference(trafoName);

        if (reference != null)
        {
          var rdc = reference.RDC ?? "<empty>";
          var components = reference.Components != null && reference.Components.Any()
            ? string.Join(", ", reference.Components)
            : "<empty>";

          Program.Log.WriteInfo("Additonal reference for '" + trafoName + "' found. RDC = '" + rdc + "'; AdditionalComponents = '" + components + "'");

          if (reference.RDC != null)
          {
            machine.PropertiesRoot.CreateProperty("PreferredRdc", (object)reference.RDC);
          }

          if (reference.Components != null && reference.Components.Any())
          {
            machine.PropertiesRoot.CreateProperty("AdditionalComponents", (object)reference.Components.ToArray());
          }
        }
        else
        {
          Program.Log.WriteWarning("No additional references for '" + trafoName + "' found.");
        }

        var madaAtomizer = new MadaAtomizerFactory(
          loadingContext,
          madaFileLoader,
          parametersFactory,
          connector,
          driveCatalog,
          this.ServiceProvider,
          null).GetAtomizer(machine);

        var contextProperties = new ContextInfo();

        if (this.Configuration.CatalogType == CatalogType.KinematicMachine)
        {
          machine.KinematikType = KinematicTypeEnum.Serial;
          contextProperties.Add("KinematicType", KinematicTypeEnum.Serial);
          contextProperties.Add("MachineMontageVariants", MachineMontageVariants);
        }
        else if (this.Configuration.CatalogType == CatalogType.ExtKin)
        {
          machine.KinematikType = KinematicTypeEnum.Parallel;
          contextProperties.Add("KinematicType", KinematicTypeEnum.Parallel);
          contextProperties.Add("KinematicNumber", "ET1");

          // The supply voltage is read from the folder path; see GetSupplyVoltageFromPath.
          contextProperties.Add("SupplyVoltage", GetSupplyVoltageFromPath(madaPath));
        }

        madaAtomizer.ImportMada(contextProperties);

        // Runs after ImportMada, so values from Properties.xml are written over whatever the
        // import set at the same paths.
        SetProperties(machine, madaFileLoader);

        SetMetaData(machine, madaPath);

        var ai =
          new AccessRightImporterFactory(loadingContext, parametersFactory, this.AccessRightsManager, PropertiesAccessorFactory.GetInstance(ObjectStore))
            .GetImporter(machine);
        ai.ImportAccessRights();

        ObjectStore.CurrentTransactionDomain.CommitTransaction(bInTransaction);
        Program.Log.WriteInfo("Successfully added kinematic machine '" + machine.Name + "' to catalog.");
      }
      catch (Exception)
      {
        ObjectStore.CurrentTransactionDomain.RollbackTransaction(bInTransaction);
        throw;
      }
    }

    /// <summary>
    /// Reads an optional MetaData.xml in the MADA folder as a LinearUnit and copies only its
    /// carriage weight onto the machine. A missing file leaves the machine unchanged.
    /// </summary>
    private void SetMetaData(IKinematicMachine kinematicMachine, string path)
    {
      var file = Path.Combine(path, "MetaData.xml");

      if (!File.Exists(file))
      {
        return;
      }

      var ser = new XmlSerializer(typeof(BelneVel.MadaConfiguration.CatalogGeneration.LinearUnit));
      var lu = (LinearUnit)ser.Deserialize(File.OpenRead(file));

      kinematicMachine.SetProperty("Mada/CarriageWeight", lu.CarriageWeight);
    }

    /// <summary>
    /// Applies an optional Properties.xml that the file loader supplies. When the schema file
    /// exists beside the executing assembly, the document is validated first. The property,
    /// compatibility, tool/base, component and product steps then run in this order. An
    /// ExtendedProperties.xml in the same directory is applied last.
    /// </summary>
    private void SetProperties(IKinematicMachine kinematicMachine, IMadaFileLoader madaFileLoader)
    {
      var file = madaFileLoader.GetFile<XmlFile>("Properties.xml");
      if (file == null)
      {
        return;
      }

      var xsd = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Schemes\Properties.xsd");
      if (File.Exists(xsd))
      {
        var xss = new System.Xml.Schema.XmlSchemaSet();
        xss.Add(String.Empty, xsd);
        // With a null handler, XDocument.Validate throws on the first schema error, which aborts
        // this machine and rolls back its transaction.
        file.Document.Validate(xss, null);
      }

      this.SetPropertiesRootProperties(kinematicMachine, file);

      this.SetCompatibilityInfo(kinematicMachine, file);

      this.SetToolsAndBases(kinematicMachine, file);

      this.SetAdditionalComponents(kinematicMachine, file);

      this.SetProductInformation(kinematicMachine, file);

      var extendedPropertiesFileName = Path.Combine(Path.GetDirectoryName(file.Path), "ExtendedProperties.xml");
      if (File.Exists(extendedPropertiesFileName))
      {
        var extendedPropertiesFile = XDocument.Load(extendedPropertiesFileName);
        SetExtendedProperties(kinematicMachine, extendedPropertiesFile);
      }
    }

    /// <summary>
    /// Only the first Product element anywhere in the document counts. Its Name attribute overrides
    /// the ProductName that was set from the trafo name, and a warning is logged.
    /// </summary>
    private void SetProductInformation(IKinematicMachine kinematicMachine, XmlFile file)
    {
      var product = file.Document.Descendants("Product").FirstOrDefault();

      if (product == null)
        return;

      var nameAttribute = product.Attribute("Name");

      if (nameAttribute != null)
      {
        kinematicMachine.ProductName = nameAttribute.Value;
        LogHelper.WriteWarning("Overwrite ProductName of '{0}' with '{1}'", 110, kinematicMachine.Name, kinematicMachine.ProductName);
      }
    }

    /// <summary>
    /// Reads the first Behavior element and applies its Tool and RobRoot attributes, each of which
    /// is optional.
    /// </summary>
    private void SetCompatibilityInfo(IKinematicMachine kinematicMachine, XmlFile file)
    {
      var behaviorElement = file.Document.Descendants("Behavior").FirstOrDefault();

      if (behaviorElement == null)
      {
        return;
      }

      this.SetBehavior(kinematicMachine, "Tool", behaviorElement.Attribute("Tool"));
      this.SetBehavior(kinematicMachine, "RobRoot", behaviorElement.Attribute("RobRoot"));
    }

    /// <summary>
    /// A value of "true" adds the behavior as a compatible type of the first geometric state, and
    /// "false" removes every entry with that identifier. Values that bool.TryParse rejects are
    /// ignored. The machine must have at least one geometric state.
    /// </summary>
    private void SetBehavior(IKinematicMachine kinematicMachine, string behavior, XAttribute value)
    {
      if (value == null)
      {
        return;
      }

      bool useBehavior;

      if (bool.TryParse(value.Value, out useBehavior))
      {
        if (useBehavior)
        {
          var gs = kinematicMachine.GeometricStates[0];
          gs.CompatibleTypes.AddNew().Identifier = behavior;
        }
        else
        {
          foreach (var ci in kinematicMachine.GeometricStates[0].CompatibleTypes.Where(c => c.Identifier.Equals(behavior)))
          {
            ci.Remove();
          }
        }
      }
    }

    /// <summary>
    /// Adds every Tcp and Base description to the node chosen by its parent axis index.
    /// Descriptions whose index points past the last node are dropped without a log entry.
    /// </summary>
    private void SetToolsAndBases(IKinematicMachine kinematicMachine, XmlFile file)
    {
      foreach (var tcp in file.Document.Descendants("Tcp").Select(x => new TcpDescription(x)))
      {
        var node = GetKinematicNode(kinematicMachine, tcp.ParentAxisIndex);
        if (node != null)
        {
          var gt = node.ToolsTcp.AddNew();
          gt.DisplayName = tcp.Name;
          gt.Offset = tcp.Offset;
          gt.DefaultLoadData = tcp.DefaultLoadData;
        }
      }

      foreach (var @base in file.Document.Descendants("Base").Select(x => new BaseDescription(x)))
      {
        var node = GetKinematicNode(kinematicMachine, @base.ParentAxisIndex);
        if (node != null)
        {
          var gf = node.GeometricFrames.AddNew();
          gf.DisplayName = @base.Name;
          gf.Offset = @base.Offset;
        }
      }
    }

    /// <summary>
    /// Combines the machine's existing AdditionalComponents, for example those set from the
    /// reference data, with the AdditionalComponent elements directly under the root. Existing
    /// ["A"] plus an element "B" gives ["A","B"]. Duplicates are kept, and nothing is written when
    /// the combined list is empty.
    /// </summary>
    private void SetAdditionalComponents(IKinematicMachine kinematicMachine, XmlFile file)
    {
      var additionalComponents = file.Document.Root.Element("AdditionalComponents");
      if (additionalComponents == null)
      {
        return;
      }

      var resultComponents = new List<string>();

      var current = kinematicMachine.PropertiesRoot.GetValue<string[]>("AdditionalComponents");
      if (current != null)
      {
        resultComponents.AddRange(current);
      }

      resultComponents.AddRange(additionalComponents.Elements("AdditionalComponent").Select(component => component.Value));

      if (resultComponents.Count > 0)
      {
        kinematicMachine.PropertiesRoot.SetValue("AdditionalComponents", resultComponents.ToArray());
      }
    }

    /// <summary>
    /// A negative index selects the last node (null when there are none). An index at or beyond the
    /// node count gives null. With three nodes, -1 gives node 2, 1 gives node 1 and 3 gives null.
    /// </summary>
    private IKinematicNode GetKinematicNode(IKinematicMachine kinematicMachine, int parentAxisIndex)
    {
      if (parentAxisIndex < 0)
      {
        return kinematicMachine.KinematicNodes.LastOrDefault();
      }

      if (kinematicMachine.KinematicNodes.Count <= parentAxisIndex)
      {
        return null;
      }

      return kinematicMachine.KinematicNodes[parentAxisIndex];
    }

    /// <summary>
    /// Writes each Property element with a Uri child through a UriAtomizer on the machine. A
    /// missing Value writes null, and visibility defaults to false. Elements without Uri are
    /// skipped. A Uri text that is not absolute makes the Uri constructor throw.
    /// </summary>
    private void SetPropertiesRootProperties(IKinematicMachine kinematicMachine, XmlFile file)
    {
      var atomizer = new UriAtomizer(kinematicMachine);
      foreach (XElement property in file.Document.Descendants("Property"))
      {
        var uri = property.Element("Uri");

        if (uri == null)
        {
          continue;
        }

        var val = property.Element("Value");
        var value = val == null ? null : (object)val.Value;
        var visible = property.GetAttributeValue<bool>("Visible", false);
        var uriValue = new Uri(uri.Value);

        atomizer.SetProperty(uriValue, value, visible);
        Program.Log.WriteInfo(string.Format("Property value {0} was written to path {1}", value, uriValue.LocalPath));
      }
    }

    /// <summary>
    /// Like SetPropertiesRootProperties, but each property may target a descendant of the machine
    /// named by its root element, and it may set an access right instead of a value. Descendants
    /// already resolved are remembered in rootElements and matched again by case-insensitive path
    /// suffix, so repeated roots are not searched twice.
    /// </summary>
    private void SetExtendedProperties(IKinematicMachine kinematicMachine, XDocument file)
    {
      var rootElements = new List<INamedDomainObject>();
      var atomizer = new UriAtomizer(kinematicMachine);

      foreach (XElement property in file.Document.Descendants("Property"))
      {
        var uri = property.Element("Uri");
        if (uri == null)
        {
          continue;
        }

        var val = property.Element("Value");
        var value = val == null ? null : (object)val.Value;
        var uriValue = new Uri(uri.Value);
        var logMessage = new StringBuilder(string.Format("Property value {0} was written to path {1}", value, uriValue.LocalPath));

        // here we start to work with extended properties
        var targetPropertyUri = new Uri(uri.Value);

        INamedDomainObject rootElement = kinematicMachine;
        // Reset for every property so that a root chosen for an earlier property does not carry
        // over to one without a root element.
        atomizer = new UriAtomizer(kinematicMachine);
        var rootAttribute = property.Element("root");
        if (rootAttribute != null)
        {
          var existingTarget = rootElements.FirstOrDefault(x => x.AbsolutePath().EndsWith(rootAttribute.Value, StringComparison.InvariantCultureIgnoreCase));
          if (existingTarget != null)
          {
            rootElement = existingTarget;
          }
          else
          {
            // SingleOrDefault throws when more than one descendant matches the suffix. No match
            // gives null, which is still cached.
            rootElement = this.RecursivelyGetChildrenByPath(kinematicMachine, rootAttribute.Value).SingleOrDefault() as INamedDomainObject;
            rootElements.Add(rootElement);
          }

          atomizer = new UriAtomizer(rootElement);
          logMessage.AppendFormat(" for {0} has been set", rootAttribute.Value);
        }

        // In the access-right branch, the Value text must be an AccessRightMode name and the
        // property value itself is not written. The log message is rebuilt to say so.
        if (property.GetAttributeValue<bool>("setAccessRight"))
        {
          var accessRightTarget = property.GetAttributeValue("accessRightTarget");
          this.SetAccessRight(rootElement, uri.Value, accessRightTarget, (string)value);
          logMessage.Length = 0;
          logMessage.AppendFormat("Access right for {0} has been set", uri.Value);
        }

        else
        {
          atomizer.SetProperty(targetPropertyUri, value, false);
        }

        Program.Log.WriteInfo(logMessage.ToString());
      }
    }

    /// <summary>
    /// Forces the .afc extension, so "out\cat.xml" and "out\cat" both become "out\cat.afc". An
    /// existing file is deleted when OverrideExisting is set, and otherwise the call throws before
    /// anything is created. The new catalog and its pinned flag are set in one transaction.
    /// </summary>
    private void CreateNewCatalogSolution()
    {
      var extension = Path.GetExtension(this.Configuration.CatalogPath);
      var path = (extension != null) && !extension.Equals(".afc", StringComparison.InvariantCultureIgnoreCase)
        ? Path.ChangeExtension(this.Configuration.CatalogPath, ".afc")
        : this.Configuration.CatalogPath;

      if (File.Exists(path))
      {
        if (this.Configuration.OverrideExisting)
        {
          File.Delete(path);
        }
        else
        {
          throw new InvalidOperationException("Catalog already exist!");
        }
      }

      bool bInTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf("CreateSolution");
      try
      {

        ObjectStore.Solution.NewCatalog(path);
        SolutionMetadataManager.SetSolutionIsPinned(ObjectStore.Solution, Configuration.Pinned);
        ObjectStore.CurrentTransactionDomain.CommitTransaction(bInTransaction);

      }
      catch (Exception)
      {

        ObjectStore.CurrentTransactionDomain.RollbackTransaction(bInTransaction);
        throw;
      }
    }

    /// <summary>
    /// Creates a throwaway solution at the temp file name plus ".afc", for example "tmp12.tmp"
    /// becomes "tmp12.tmp.afc". GetOrCreateDriveCatalog deletes that file once the drive catalog
    /// has been read from it.
    /// </summary>
    private void CreateNewClipboardCatalogSolution()
    {
       var path =  Path.GetTempFileName() + ".afc";
       

      bool bInTransaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf("CreateSolution");
      try
      {

        ObjectStore.Solution.NewClipboard(path);
        ObjectStore.CurrentTransactionDomain.CommitTransaction(bInTransaction);

      }
      catch (Exception)
      {

        ObjectStore.CurrentTransactionDomain.RollbackTransaction(bInTransaction);
        throw;
      }
    }

    /// <summary>
    /// Looks for .ico files, matched case-insensitively, in an Icon subfolder of the MADA folder.
    /// When the MADA path is absolute, Path.Combine returns it unchanged and the root path has no
    /// effect. The icon returned is the first one GetIconFileName lists.
    /// </summary>
    private ImageItem GetImageIconFromFolder(string catalogFolderName)
    {
      // * Search for Icon folder
      var iconFolder = Path.Combine(Path.Combine(Configuration.MadaRootPath, catalogFolderName), @"Icon");
      if (!Directory.Exists(iconFolder))
      {
        return null;
      }

      // * Search for ICO file in Icon folder
      var iconFilePath = Directory.GetFiles(iconFolder).Where(f => f.ToLowerInvariant().EndsWith(".ico")).ToArray();
      if (!iconFilePath.Any())
      {
        Program.Log.WriteWarning($@"Found no Icon in folder {catalogFolderName}");
        return null;
      }

      // * Get file name
      var iconFileName = this.GetIconFileName(catalogFolderName);
      var name = Path.GetFileName(iconFileName);
      Program.Log.WriteInfo($@"Icon from File {name}");

      // * Create image item from the icon file
      if (!string.IsNullOrEmpty(name))
      {
        var imgItem = new ImageItem(new Icon(iconFileName), name);
        return imgItem;
      }

      return null;
    }

    /// <summary>
    /// Chooses an embedded icon by catalog type: a default or indicator-specific icon for external
    /// kinematics, a motor icon for drive kinematics, and null for every other type. For ExtKin the
    /// folder path must start with MadaRootPath plus one separator character, which is cut off
    /// before matching.
    /// </summary>
    private ImageItem GetImageIconFromLocalResource(string catalogFolderName)
    {
      string resourcename;
      switch (Configuration.CatalogType)
      {
        case CatalogType.ExtKin:
          resourcename = "DefaultMachine.ico";

          // * Check whether specific icon needs to be used.
          if (this.Configuration.CatalogType == CatalogType.ExtKin)
          {
            var path = catalogFolderName.Remove(0, Configuration.MadaRootPath.Length + 1);
            foreach (var indicator in Constants.ExtKinImageIndicators.Keys)
            {
              // The first indicator whose fragments all occur in the relative path wins, so the
              // enumeration order of ExtKinImageIndicators decides between overlapping indicators.
              if (Constants.ExtKinImageIndicators[indicator].All(path.Contains))
              {
                resourcename = indicator;
                break;
              }
            }
          }

          break;
        case CatalogType.DriveKinematic:
          resourcename = "MotorAsMachine.ico";
          break;
        default:
          return null;
      }

      if (!string.IsNullOrEmpty(resourcename))
      {
        // The embedded resource name is the assembly's Images namespace plus the file name. A
        // missing resource gives null instead of throwing.
        var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($@"BelneVel.CatalogGeneratorConsole.Images.{resourcename}");
        if (stream != null)
        {
          var imgItem = new ImageItem(new Icon(stream), resourcename);
          return imgItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Without a configured path, it builds all drives into a temporary clipboard solution and
    /// throws if any drive failed. It then saves, keeps the working catalog object, closes the
    /// solution and deletes the backing file. With a path, it opens that solution, takes its
    /// working catalog and closes it again. In both cases the solution is closed by the time the
    /// catalog is returned.
    /// </summary>
    private ICatalog GetOrCreateDriveCatalog(ObjectStoreConnector connector, ParametersFactory parametersFactory)
    {

      if (string.IsNullOrEmpty(this.Configuration.DriveCatalogPath))
      {
        this.CreateNewClipboardCatalogSolution();

        var errors = this.AddDriveElementsToCatalog(parametersFactory, connector, this.GetDriveDefaultValueProvider());

        if (errors != null)
        {
          throw new InvalidOperationException("Drive Catalog with errors!");
        }

        ObjectStore.Solution.Save();
        var driveCatalog = ObjectStore.Solution.WorkingCatalog;
        var connectionString = ObjectStore.Solution.ConnectionString;
        ObjectStore.Solution.Close();
        File.Delete(connectionString);

        return driveCatalog;
      }

      ObjectStore.Solution.Open(this.Configuration.DriveCatalogPath);
      var result = ObjectStore.Solution.WorkingCatalog;
      ObjectStore.Solution.Close();

      return result;
    }

    /// <summary>
    /// Same as the opening branch of GetOrCreateDriveCatalog, except that a missing path returns
    /// null instead of building drives.
    /// </summary>
    private ICatalog GetDriveCatalog()
    {
      if (string.IsNullOrEmpty(this.Configuration.DriveCatalogPath))
      {
        return null;
      }

      ObjectStore.Solution.Open(this.Configuration.DriveCatalogPath);
      var result = ObjectStore.Solution.WorkingCatalog;
      ObjectStore.Solution.Close();

      return result;
    }

    /// <summary>
    /// Reads KRC4_drives.xml beside the assembly. When it is missing, a warning is logged and null
    /// is returned, which makes drives fall back to motor ids as names and to empty material
    /// numbers.
    /// </summary>
    private IProvideDriveDefaultValues GetDriveDefaultValueProvider()
    {
      var path = Path.Combine(Path.GetDirectoryName(typeof(CreateNewCatalogLogic).Assembly.Location), "KRC4_drives.xml");
      if (!this.fileSystemAccess.FileExists(path))
      {
        LogHelper.WriteWarning("Drive default values '{0}' not found'!", 300, path);
        return null;
      }

      return new DriveDefaultValuesProvider(path);
    }

    /// <summary>
    /// Re-lists the Icon folder and returns the first .ico file. A count other than one is only
    /// logged as a warning, and the method relies on GetImageIconFromFolder having already found at
    /// least one.
    /// </summary>
    private string GetIconFileName(string catalogFolderName)
    {
      var iconFiles = Directory.GetFiles(Path.Combine(Path.Combine(Configuration.MadaRootPath, catalogFolderName), @"Icon"))
        .Where(f => f.ToLowerInvariant().EndsWith(".ico"))
        .ToArray();

      if (iconFiles.Count() != 1)
      {
        Program.Log.WriteWarning($@"More then one Icon found in folder {catalogFolderName}");
      }

      return iconFiles[0];
    }


    private IDictionary<string, KinematicInformation> GetKnownRobots(string knownRobotsDocumentPath)
    {
      var knownRobots = new Dictionary<string, KinematicInformation>();
      if (fileSystemAccess.FileExists(knownRobotsDocumentPath))
      {
        LogHelper.WriteInfo("Robot description file {0} found", 152, knownRobotsDocumentPath);
        var robotInformation = RobotInformationParser.ReadKinematicInformations(knownRobotsDocumentPath).Where(r => r != null).ToList();
        knownRobots = robotInformation.ToDictionary(r => r.TrafoName);


        var supplyVoltages = Enum.GetNames(typeof(SupplyVoltage));
        for (var i = 0; i < supplyVoltages.Length; i++)
        {
          var supplyVoltage = supplyVoltages[i];
          var result = robotInformation
            .ToDictionary(
              r => string.Format(CultureInfo.InvariantCulture, "{0} {1}", r.TrafoName, supplyVoltage.Substring(2)));

          foreach (var ki in result)
          {
            knownRobots.Add(ki.Key, ki.Value);
          }
        }
      }
      else
      {
        LogHelper.WriteWarning("Could not find robot description file {0}", 452, knownRobotsDocumentPath);
      }

      return knownRobots;
    }

    private IDictionary<string, KinematicInformation> GetKnownExternalKinematics(string knownExtKinDocumentPath)
    {
      var knownExternalKinematics = new Dictionary<string, KinematicInformation>();
      if (fileSystemAccess.FileExists(knownExtKinDocumentPath))
      {
        LogHelper.WriteInfo("ExtKin description file {0} found", 152, knownExtKinDocumentPath);
        var robotInformation = ExtKinInformationParser.ReadKinematicInformations(knownExtKinDocumentPath).Where(r => r != null).ToList();
        knownExternalKinematics = robotInformation.ToDictionary(r => r.TrafoName);
      }
      else
      {
        LogHelper.WriteWarning("Could not find ExtKin description file {0}", 452, knownExtKinDocumentPath);
      }

      return knownExternalKinematics;
    }

    /// <summary>
    /// Maps the catalog type to the kinematic type string of the parsing context: Robot,
    /// ExternalKinematic, Kmc, or null for drives. Misc and Raw throw. KrcVersion is parsed
    /// directly here, without the padding that GetKrcVersion applies.
    /// </summary>
    private IEnvironmentContext GetParsingContext(EnvironmentInfo environmentInfo)
    {
      string kinematicType = null;
      switch (Configuration.CatalogType)
      {
        case CatalogType.KinematicMachine:
          kinematicType = "Robot";
          break;
        case CatalogType.ExtKin:
        case CatalogType.DriveKinematic:
          kinematicType = "ExternalKinematic";
          break;
        case CatalogType.DrivesChain:
          kinematicType = "Kmc";
          break;
        case CatalogType.Drive:
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return new ParsingEnvironmentContext(Configuration.KrcType, new Version(Configuration.KrcVersion), environmentInfo, kinematicType);
    }

    /// <summary>
    /// Writes a block of blank lines around a separator so each machine's log section stands out.
    /// </summary>
    private void LogHeader()
    {
      LogHelper.WriteInfo(String.Empty, 110);
      LogHelper.WriteInfo(String.Empty, 110);
      LogHelper.WriteInfo(String.Empty, 110);
      LogHelper.WriteInfo(String.Empty, 110);
      LogHelper.WriteInfo(String.Empty, 110);
      LogHelper.WriteInfo("#####################################################################################################", 110);
      LogHelper.WriteInfo(String.Empty, 110);
      LogHelper.WriteInfo(String.Empty, 110);
    }

    /// <summary>
    /// Uses the external-kinematic loader for ExtKin and the standard MADA loader otherwise, both
    /// with the configured motor, servo and supply paths. Any exception is logged and turned into a
    /// null result, which AddAllMachineElementsToCatalog counts as an error.
    /// </summary>
    private IMadaFileLoader GetMadaFileLoader(IEnvironmentContext loadingContext, string fullMadaPath)
    {
      IMadaFileLoader madaFileLoader = null;
      try
      {
        LogHelper.WriteInfo("Parse Mada path... {0}", 100, fullMadaPath);
        if (Configuration.CatalogType == CatalogType.ExtKin)
        {
          madaFileLoader =
            ExternalKinematicFileLoader.Load(
            fullMadaPath,
            Configuration.MotorFilesPath,
            Configuration.ServoFilesPath,
            Configuration.SupplyFilesPath,
            loadingContext,
            MadaLogger.GetInstance());
        }
        else
        {
          madaFileLoader =
            MadaFileLoader.Load(
            fullMadaPath,
            Configuration.MotorFilesPath,
            Configuration.ServoFilesPath,
            Configuration.SupplyFilesPath,
            loadingContext,
            MadaLogger.GetInstance());
        }
      }
      catch (Exception ex)
      {
        LogHelper.WriteError("### Error loading mada from {0}! Message: {1}", 151, fullMadaPath, ex.Message);
        Program.Log.WriteException(ex);
      }

      return madaFileLoader;
    }

    /// <summary>
    /// Returns the first enum member that the path names. The member whose integer value is -400
    /// matches on its full name. Every member also matches on its name minus the first two
    /// characters, wrapped as "_" + N + "V", so a path containing "_NV" selects that member.
    /// Without any match, the default enum value is returned.
    /// </summary>
    private SupplyVoltage GetSupplyVoltageFromPath(string path)
    {
      foreach (SupplyVoltage value in Enum.GetValues(typeof(SupplyVoltage)))
      {
        if ((int)value == -400 && path.Contains(value.ToString()))
        {
          return value;
        }

        if (path.Contains(string.Format("_{0}V", value.ToString().Substring(2))))
        {
          return value;
        }
      }

      return default(SupplyVoltage);
    }

    /// <summary>
    /// Returns null for a null loader. For ExtKin the name comes from the machine-1 parameters of
    /// the dat model; otherwise it comes from $TRAFONAME in $machine.dat. Leading '#' characters
    /// are stripped in both cases, so "#AB 10" becomes "AB 10".
    /// </summary>
    private string GetTrafoNameFromMachinePath(IEnvironmentContext loadingContext, IMadaFileLoader madaFileLoader)
    {
      if (madaFileLoader == null)
      {
        return null;
      }

      string result;
      if (this.Configuration.CatalogType == CatalogType.ExtKin)
      {
        var madaServicesFactory = this.ServiceProvider.GetServiceSafe<IMadaServicesFactory>();
        var provider = new FileDatModelProvider(madaFileLoader, madaServicesFactory.GetMadaServices(loadingContext));
        result = provider.GetModel<IMachineDatParts>().GetParametersForMachine(1).Name.TrimStart('#');
      }
      else
      {
        var machineFile = madaFileLoader.GetFile<KrlMadaFile>("$machine.dat");
        var countryCode = machineFile.Data.GetVariable<KrlCharArrayClass>("$V_R1MADA").GetString();
        result = GetTrafoName(machineFile).GetString().TrimStart('#');
      }

      return result;
    }

    /// <summary>
    /// Throws InvalidDataException when $machine.dat has no $TRAFONAME, instead of returning null.
    /// </summary>
    private static KrlCharArrayClass GetTrafoName(KrlMadaFile machineDat)
    {
      var result = machineDat.Data.GetVariable<KrlCharArrayClass>("$TRAFONAME");

      if (result == null)
      {
        throw new InvalidDataException("$TRAFONAME not found in  $machine.dat");
      }

      return result;
    }

    /// <summary>
    /// Looks up the known kinematic by its material name, meaning the trafo name without voltage
    /// suffix. An unknown name returns null unless AllowUnknownKinematics is set; in that case a
    /// minimal entry is created and a warning logged. An empty Folder becomes "Other", or for
    /// ExtKin the folder path relative to MadaRootPath.
    /// </summary>
    private KinematicInformation GetKinematicInformation(string trafoName, string fullMadaPath)
    {
      var materialName = GetMaterialNameWithoutVoltage(trafoName);
      KinematicInformation ki = this.ProductInformationProvider.GetKinematicInformation(materialName);

      if (ki == null)
      {
          if (!Configuration.AllowUnknownKinematics)
          {
              return null;
          }

        LogHelper.WriteWarning("Machine '{0}' not found in known machine list!", 111, trafoName);
        ki = new KinematicInformation { MaterialName = materialName, TrafoName = trafoName };
      }

      if (string.IsNullOrEmpty(ki.Folder))
      {
        if (this.Configuration.CatalogType == CatalogType.ExtKin)
        {
          var rootDirectory = new DirectoryInfo(this.Configuration.MadaRootPath);
          var extKinDirectory = new DirectoryInfo(fullMadaPath);

          // For root "C:\M" and MADA folder "C:\M\Lin\A1" this yields "\Lin\A1".
          // CreateCatalogFolder drops the empty leading part, so the machine lands in Lin/A1.
          ki.Folder = extKinDirectory.FullName.Substring(rootDirectory.FullName.Length);
        }
        else
        {
          ki.Folder = "Other";
        }
      }

      return ki;
    }
    
    /// <summary>
    /// Resolves the property named by the URI on the root element and parses the mode by its enum
    /// name, which throws on an unknown name. It updates the first access right whose name contains
    /// the target, or else adds a new right using the known tool GUID for that target. The manager
    /// must be the concrete AccessRightsManager for the cast to succeed.
    /// </summary>
    private void SetAccessRight(INamedDomainObject rootElement, string targetProperty, string accessRightTarget, string value)
    {
      string name, path;
      UriAtomizer.TryParseUri(new Uri(targetProperty), out name, out path);
      
      var property = rootElement.PropertiesRoot.GetProperty(name);

      var mode = (AccessRightMode)Enum.Parse(typeof(AccessRightMode), value);

      using (OsTrans transaction = new OsTrans(rootElement))
      {
        var ar = property.AccessRights.FirstOrDefault(x => x.Name.Contains(accessRightTarget));
        if (ar == null)
        {
          var placeholderGuid = KnownTools.GetToolGuid(accessRightTarget);
          ((AccessRightsManager)this.AccessRightsManager).AddRights(property, accessRightTarget, placeholderGuid.ToString(), mode);
          transaction.EndUpdate();
        }
        else
        {
          ar.Mode = mode;
          transaction.EndUpdate();
        }
      }
    }

    /// <summary>
    /// Walks the tree depth-first in pre-order and lazily, yielding each object whose absolute path
    /// ends with the given path, compared case-insensitively. An object is yielded before its
    /// descendants.
    /// </summary>
    private IEnumerable<IDomainObject> RecursivelyGetChildrenByPath(IDomainObject domainObject, string path)
    {
      if (domainObject.AbsolutePath().EndsWith(path, StringComparison.InvariantCultureIgnoreCase))
      {
        yield return domainObject;
      }

      foreach (var child in domainObject.Children())
      {
        foreach (var grandChild in this.RecursivelyGetChildrenByPath(child, path))
        {
          yield return grandChild;
        }
      }
    }
    /// <summary>
    /// Removes one trailing voltage token from the list below when whitespace precedes it, then
    /// trims. "AB 10 400" and "AB 10  400" both become "AB 10", while "AB 10400" and "AB 10 4000"
    /// stay unchanged. Null and empty input are returned as they are.
    /// </summary>
    internal static string GetMaterialNameWithoutVoltage(string trafoName)
    {

      if (string.IsNullOrEmpty(trafoName))
      {
        return trafoName;
      }

      var voltage = new[] { "230", "380", "400", "440", "480" };
      var regex = new Regex(@"\s{1}(" + string.Join("|", voltage) + ")$");
      return regex.Replace(trafoName, string.Empty).Trim();
    }

    /// <summary>
    /// Blocks until a key is pressed, so unattended runs must leave WaitForKeyOnEachError off.
    /// </summary>
    private void WaitForKey(string textOnConsole)
    {
      Console.WriteLine(textOnConsole);
      Console.ReadKey();
    }

    /// <summary>
    /// Checks the required source paths, copies the motor, servo, supply, external-kinematic, robot
    /// and PIM trees into named subfolders of a fresh working directory, and zips that directory to
    /// CatalogPath with Zip64 only when needed. The working directory is deleted in the finally
    /// block whether or not zipping succeeded. PimPath is not among the checked paths.
    /// </summary>
    private ErrorInfo CreateRawCatalog()
    {
      ErrorInfo errorInfo = this.EnsureRawCatalogArgumentsSet();
      if (errorInfo != null)
      {
        return errorInfo;
      }

      LogHelper.WriteInfo("Start creating raw catalog...");
      var stopwatch = Stopwatch.StartNew();
      var directoryName = EnsureRawCatalogWorkingDir();

      try
      {
        LogHelper.WriteInfo("Copy motor files \"{0}\" to the working directory.", 0, this.Configuration.MotorFilesPath);
        this.CopyMadaFiles(new DirectoryInfo(this.Configuration.MotorFilesPath), Directory.CreateDirectory(Path.Combine(directoryName, "Motor")));

        LogHelper.WriteInfo("Copy servo files \"{0}\" to the working directory.", 0, this.Configuration.ServoFilesPath);
        this.CopyMadaFiles(new DirectoryInfo(this.Configuration.ServoFilesPath), Directory.CreateDirectory(Path.Combine(directoryName, "Servofile")));

        LogHelper.WriteInfo("Copy supply files \"{0}\" to the working directory.", 0, this.Configuration.SupplyFilesPath);
        this.CopyMadaFiles(new DirectoryInfo(this.Configuration.SupplyFilesPath), Directory.CreateDirectory(Path.Combine(directoryName, "Supply")));

        LogHelper.WriteInfo("Copy external kinematic files \"{0}\" to the working directory.", 0, this.Configuration.ExternalKinematicsRootPath);
        this.CopyMadaFiles(new DirectoryInfo(this.Configuration.ExternalKinematicsRootPath), Directory.CreateDirectory(Path.Combine(directoryName, "ExternalKinematics")));

        LogHelper.WriteInfo("Copy robot files \"{0}\" to the working directory.", 0, this.Configuration.RobotsRootPath);
        this.CopyMadaFiles(new DirectoryInfo(this.Configuration.RobotsRootPath), Directory.CreateDirectory(Path.Combine(directoryName, "Robots")));

        LogHelper.WriteInfo("Copy PIM files \"{0}\" to the working directory", 0, this.Configuration.PimPath);
        this.CopyMadaFiles(new DirectoryInfo(this.Configuration.PimPath), Directory.CreateDirectory(Path.Combine(directoryName, "PIM")));

        using (var zipFile = new ZipFile())
        {
          LogHelper.WriteInfo("Save raw zip catalog to \"{0}\".", 0, this.Configuration.CatalogPath);
          zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
          zipFile.AddDirectory(directoryName);
          zipFile.Save(this.Configuration.CatalogPath);
        }
      }
      finally
      {
        LogHelper.WriteInfo("Delete working directory \"{0}\".", 0, directoryName);
        DirectoryExtended.DeleteFailSafe(directoryName, true);
      }

      stopwatch.Stop();
      LogHelper.WriteInfo("Raw catalog created in {0}.", 0, stopwatch.Elapsed);

      return null;
    }

    /// <summary>
    /// Stops at the first missing path, logs its specific error code and reports a single failed
    /// element.
    /// </summary>
    private ErrorInfo EnsureRawCatalogArgumentsSet()
    {
      if (string.IsNullOrEmpty(this.Configuration.MotorFilesPath))
      {
        LogHelper.WriteError("### MotorFilesPath is not specified.", 1881001);
        return new ErrorInfo(1, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
      }

      if (string.IsNullOrEmpty(this.Configuration.ServoFilesPath))
      {
        LogHelper.WriteError("### ServoFilesPath is not specified.", 1881002);
        return new ErrorInfo(1, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
      }

      if (string.IsNullOrEmpty(this.Configuration.SupplyFilesPath))
      {
        LogHelper.WriteError("### SupplyFilesPath is not specified.", 1881003);
        return new ErrorInfo(1, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
      }

      if (string.IsNullOrEmpty(this.Configuration.RobotsRootPath))
      {
        LogHelper.WriteError("### RobotsRootPath is not specified.", 1881004);
        return new ErrorInfo(1, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
      }

      if (string.IsNullOrEmpty(this.Configuration.ExternalKinematicsRootPath))
      {
        LogHelper.WriteError("### ExternalKinematicsRootPath is not specified.", 1881005);
        return new ErrorInfo(1, CatalogGeneratorResult.LeastOneCatalogElementNotGenerated);
      }

      return null;
    }

    /// <summary>
    /// Creates a directory beside the entry assembly whose name carries the current time to the
    /// second, so separate runs normally get separate directories.
    /// </summary>
    private static string EnsureRawCatalogWorkingDir()
    {
      var catalogGeneratorExecutionDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

      if (catalogGeneratorExecutionDir == null)
      {
        throw new InvalidOperationException("Executing assembly directoy not set.");
      }

      var workingDirName = $"RawCatalog{DateTime.Now:yyyy-MM-dd-HH-mm-ss}";
      var workingDirPath = Path.Combine(catalogGeneratorExecutionDir, workingDirName);
      Directory.CreateDirectory(workingDirPath);
      return workingDirPath;
    }

    /// <summary>
    /// Copies a directory tree file by file, creating matching subdirectories. The filter is tested
    /// on every directory's full path, so a matching directory and everything below it are skipped
    /// with a warning. FileInfo.CopyTo without overwrite throws if the destination file already
    /// exists.
    /// </summary>
    private void CopyMadaFiles(DirectoryInfo source, DirectoryInfo destination)
    {
        if (this.filter.Any(f => source.FullName.Contains(f.TrimEnd('\\') + @"\", StringComparison.InvariantCultureIgnoreCase)))
        {
            LogHelper.WriteWarning("Machine skipped due to filter settings. Path {0}", 101, source.FullName);
            return;
        }

        foreach (FileInfo file in source.GetFiles())
        {
            file.CopyTo(Path.Combine(destination.FullName, file.Name));
        }

        foreach (DirectoryInfo subDirectory in source.GetDirectories())
        {
            this.CopyMadaFiles(subDirectory, destination.CreateSubdirectory(subDirectory.Name));
        }
    }
  }
}
