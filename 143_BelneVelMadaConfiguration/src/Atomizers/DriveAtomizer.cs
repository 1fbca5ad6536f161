/*
 * Fills the drive parameter tree of the drive in `Drive` from machine-data files and can
 * recursively import slave drives behind it. `ImportMada` first records whether the drive is a
 * robot and whether its vendor matches `LandaliaVendorString`, then sets access rights, then takes
 * one of two paths. With a "MotorServoGroup" in the context it fills catalog defaults and passes
 * the motor/servo files on to the motor and servo atomizers. Otherwise it copies axis, delay,
 * inversion, mastering and tool motor data, then creates or reuses one slave drive per slave
 * listed in MMAxisAdapter.xml and imports each through the atomizer factory. The environment kind
 * (back-to-model, cabinet or other) decides whether objects are created or reused, and whether
 * expressions are pruned.
 */
namespace BelneVel.MadaConfiguration.Atomizers
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using global::BelneVel.Atoms;
  using global::BelneVel.Atoms.KinematicMachine;
  using global::BelneVel.AtomsServices.AccessRights;
  using global::BelneVel.AtomsServices.ExtensionMethods;
  using global::BelneVel.AtomsServices.Interfaces;

  using global::Syritia.ObjectStore.DomainObjects;
  using global::Syritia.ObjectStore.Model;

  using global::BelneVel.MadaConfiguration.Exceptions;
  using global::BelneVel.MadaConfiguration.FileGenerators;
  using global::BelneVel.MadaConfiguration.Generated.CFCore;
  using global::BelneVel.MadaConfiguration.Interfaces;
  using global::BelneVel.MadaConfiguration.Model;
  using global::BelneVel.MadaConfiguration.Parsing;
  using global::BelneVel.MadaConfiguration.Properties;

  /// <summary>
  /// Atomizer for a single drive; `Drive` must be assigned before `ImportMada` is called, and the
  /// flags set at the start of `ImportMada` steer the access rights and list permissions applied
  /// later.
  /// </summary>
  public class DriveAtomizer : MadaAtomizer
  {
    /// <summary>
    /// Catalog drives keyed by motor display name, with one list per key so that ambiguous entries
    /// can be detected; null when no catalog was passed, which makes every real (non back-to-model)
    /// drive import throw.
    /// </summary>
    private readonly Dictionary<string, IList<IDrive>> catalogDrives;

    /// <summary>
    /// Optional source of per-motor default values; when null, the three `GetDefault*` helpers
    /// return the hard-coded fallbacks written at their call sites.
    /// </summary>
    private readonly IProvideDriveDefaultValues defaultValuesProvider;

    /// <summary>
    /// Builds the motor-id index from the catalog once, so later lookups in `GetCatalogDrive` are
    /// dictionary hits instead of catalog scans.
    /// </summary>
    public DriveAtomizer(
      IEnvironmentContext environmentContext,
      IMadaAtomizerFactory atomizerFactory,
      IMadaFileLoader madaFileLoader,
      IParametersFactory parametersFactory,
      ICatalog driveCatalog,
      IProvideDriveDefaultValues defaultValuesProvider)
      : base(environmentContext, atomizerFactory, madaFileLoader, parametersFactory)
    {
      this.defaultValuesProvider = defaultValuesProvider;
      if (driveCatalog != null)
      {
        // The capacity of 30 is only a sizing hint; the dictionary grows as needed.
        this.catalogDrives = new Dictionary<string, IList<IDrive>>(30);

        // The catalog children are copied into a list first and the index is then built from that
        // list.
        IList<IDrive> catalogDrive = new List<IDrive>(driveCatalog.GetChildrenOfType<IDrive>(true));
        foreach (var drive in catalogDrive)
        {
          string motorId = drive.Motor.DisplayName;
          // Only drives whose motor and servo share a display name are indexed. For example, motor
          // "M1" with servo "M1" is stored under "M1", while motor "M1" with servo "S2" is
          // skipped, so looking up "M1" for it later fails.
          if (motorId == drive.Servo.DisplayName)
          {
            IList<IDrive> driveList;
            // A second drive with the same motor id is appended rather than replacing the first,
            // so `GetCatalogDrive` can report the duplicate instead of picking one silently.
            if (this.catalogDrives.TryGetValue(motorId, out driveList))
            {
              driveList.Add(drive);
            }
            else
            {
              this.catalogDrives.Add(motorId, new List<IDrive>(1) { drive });
            }
          }
        }
      }
      else
      {
        // Null is the marker `GetCatalogDrive` checks to report that no catalog was supplied.
        this.catalogDrives = null;
      }
    }

    /// <summary>
    /// Target of the import. `ImportMada` reads its vendor when the context names none,
    /// `SetAccessRights` writes rights on it, and both import paths throw
    /// `InvalidOperationException` when it is null.
    /// </summary>
    public IDrive Drive { get; set; }

    /// <summary>
    /// Reads the flags, sets the access rights, then dispatches. `relevantContextInfo` collects
    /// only the keys that nested imports need (kinematic type, vendor, axis count/number/index and
    /// later the drive index), and is what gets handed to the catalog import and to the slave
    /// atomizers.
    /// </summary>
    public override void ImportMada(ContextInfo contextInfo)
    {
      ContextInfo relevantContextInfo = new ContextInfo();

      if (contextInfo.Contains("KinematicType"))
      {
        relevantContextInfo.Add("KinematicType", contextInfo.Get<KinematicTypeEnum>("KinematicType"));
        // `IsRobot` is true only for `KinematicTypeEnum.Robot`; any other kinematic type, or a
        // missing key, leaves it false.
        this.IsRobot = contextInfo.Get<KinematicTypeEnum>("KinematicType") == KinematicTypeEnum.Robot;
      }
      else
      {
        this.IsRobot = false;
      }

      // OtherVendor, LandaliaVendor
      if (contextInfo.Contains("MachineVendor"))
      {
        relevantContextInfo.Add("MachineVendor", contextInfo.Get<string>("MachineVendor"));
        // This is a substring test, so any vendor string that contains `LandaliaVendorString`
        // counts as Landalia.
        this.IsLandalia = contextInfo.Get<string>("MachineVendor").Contains(LandaliaVendorString);
      }
      else
      {
        this.IsLandalia = false;
        // Without a vendor in the context, the drive's own `Vendor` is used; an empty or null
        // vendor leaves `IsLandalia` false and adds no "MachineVendor" key.
        if (!string.IsNullOrEmpty(this.Drive.Vendor))
        {
          relevantContextInfo.Add("MachineVendor", this.Drive.Vendor);
          if (this.Drive.Vendor.Contains(LandaliaVendorString))
          {
            this.IsLandalia = true;
          }
        }
      }

      // Joints on a linear unit or kinematic machine
      if (contextInfo.Contains("AxisCount"))
      {
        // The three axis keys are copied together, and only when "AxisCount" is present; a context
        // that has "AxisCount" must therefore also carry "AxisNumber" and "AxisIndex".
        relevantContextInfo.Add("AxisCount", contextInfo.Get<int>("AxisCount"));
        relevantContextInfo.Add("AxisNumber", contextInfo.Get<int>("AxisNumber"));
        relevantContextInfo.Add("AxisIndex", contextInfo.Get<int>("AxisIndex"));
      }

      // Access rights depend on IsLandalia, so they are set only after vendor detection above.
      this.SetAccessRights();

      // The catalog path ends the import here, so no real-drive data, filters or slave drives are
      // processed for it.
      if (contextInfo.Contains("MotorServoGroup"))
      {
        this.ImportDriveForDriveCatalog(contextInfo.Get<MotorServoFileGroup>("MotorServoGroup"), relevantContextInfo);
        return;
      }

      // Read before the real import because the same id is later used to find this drive's slaves
      // in MMAxisAdapter.xml.
      int driveId = contextInfo.Get<int>("DriveId");

      using (Logger.CreateBracket("DriveAtomizer.ImportRealDrive"))
      {
        // Every value comes straight from the incoming context, not from `relevantContextInfo`, so
        // the caller must supply all eight keys on this path.
        this.ImportRealDrive(
          contextInfo.Get<AxisData>("AxisData"),
          contextInfo.Get<Delay>("DriveDelay"),
          contextInfo.Get<Inversion>("DriveInversion"),
          contextInfo.Get<Mastering>("DriveMastering"),
          contextInfo.Get<ToolMotor>("ToolMotor"),
          contextInfo.Get<int>("DriveIndex"),
          contextInfo.Get<int>("AxisIndex"),
          contextInfo.Get<int>("AxisCount"));
      }

      // Without the adapter file, or without an entry for `driveId`, the drive simply has no
      // slaves and the import ends after the real-drive step.
      var mmAxisAdapter = this.MadaFileLoader.GetFile<MMAxisAdapterFile>("MMAxisAdapter.xml");
      if (mmAxisAdapter == null)
      {
        return;
      }

      IHaveSlaves drive = mmAxisAdapter.FindDrive(driveId);
      if (drive == null)
      {
        return;
      }

      // Starts at -1 and is incremented just before each import, so the first slave gets index 0.
      // That index maps to `SlaveDrives[0]` in back-to-model and to the name "Slave1" otherwise.
      int slaveIndex = -1;
      foreach (SlaveElement slaveElement in drive.Slaves)
      {
        // The NextGenDriveTech.xml file is requested anew on each pass of the loop.
        var nextGenDriveTechFile = this.MadaFileLoader.GetFile<NextGenDriveTechFile>("NextGenDriveTech.xml");
        // The slave is matched to its axis by ID; `driveIndex` is that axis's position in the file
        // and later selects the matching CFCore axis for the slave's filters.
        NextGenAxisElement nextGenAxis = nextGenDriveTechFile.AxisConfig.Axis.FirstOrDefault(x => x.ID.Equals(slaveElement.ID));
        int driveIndex = nextGenDriveTechFile.AxisConfig.Axis.IndexOf(nextGenAxis);
        // On the second and later slaves the key already exists, so it is overwritten; each slave
        // import therefore sees its own axis position.
        if (relevantContextInfo.Contains("DriveIndex"))
        {
          relevantContextInfo["DriveIndex"] = driveIndex;
        }
        else
        {
          relevantContextInfo.Add("DriveIndex", driveIndex);
        }

        // An ID listed in the adapter but missing from NextGenDriveTech.xml stops the whole import
        // instead of skipping that slave.
        if (nextGenAxis == null)
        {
          throw new InvalidOperationException("Axis id is used in MMAxisAdapter.xml but not configured in NextGenDriveTech.xml");
        }

        slaveIndex++;
        this.ImportRealSlaveDrive(nextGenAxis, slaveElement, slaveIndex, relevantContextInfo);
      }
    }

    /// <summary>
    /// Returns the smallest `MaximalEnergy` among the brake data of all motors in the group. Files
    /// without a motor are ignored. With energies 12.5, 8.0 and 9.0 the result is 8.0.
    /// </summary>
    internal static double GetMinimalEnergyFromMotorExpressions(MotorServoFileGroup group)
    {
      if (group == null)
      {
        throw new ArgumentNullException("group");
      }

      if (group.Files == null)
      {
        throw new ArgumentException("group.Files must not be null.");
      }

      // The null seed lets the fold tell "no motor seen yet" apart from a real value; the first
      // brake value replaces the null, and each later one is kept only if it is smaller.
      double? maximalEnergy = group.Files
        .Select(file => file.Motor)
        .Where(motor => motor != null)
        .Select(motor => motor.BrakeData)
        .Aggregate<IMotorBrakeDataElement, double?>(
          null,
          (current, brakeData) => current.HasValue ? Math.Min(current.Value, brakeData.MaximalEnergy) : brakeData.MaximalEnergy);

      // The value stays null only when no file in the group has a motor, including when the group
      // has no files at all.
      if (!maximalEnergy.HasValue)
      {
        throw new InvalidDataException("No data for minimal energy found in motor expressions.");
      }

      return maximalEnergy.Value;
    }

    /// <summary>
    /// Looks up the global control parameter by name and adds it only if it is missing, then
    /// overwrites all seven fields, so repeated imports update one entry instead of creating
    /// duplicates.
    /// </summary>
    private static void AddGlobalControlParameter(IDriveParametersKrc driveParameters, string name, string value, uint index, string type, string access, string evalBoundary, string minValue, string maxValue)
    {
      var globalControlParameter = driveParameters.GlobalControlParameters[name] ?? driveParameters.GlobalControlParameters.AddNew(name);
      globalControlParameter.Index.SetValue(EnvironmentContext, index);
      globalControlParameter.Type.SetValue(EnvironmentContext, type);
      globalControlParameter.Value.SetValue(EnvironmentContext, value);
      globalControlParameter.Access.SetValue(EnvironmentContext, access);
      globalControlParameter.EvalBoundary.SetValue(EnvironmentContext, evalBoundary);
      globalControlParameter.MinValue.SetValue(EnvironmentContext, minValue);
      globalControlParameter.MaxValue.SetValue(EnvironmentContext, maxValue);
    }

    /// <summary>
    /// Maps the slave type text with exact, case-sensitive comparisons; any other text, including
    /// "torqueslave", throws `InvalidDataException`.
    /// </summary>
    private static SlaveType GetMode(SlaveElement slave)
    {
      if (slave.SlaveType == "TorqueSlave")
      {
        return SlaveType.Torque;
      }

      if (slave.SlaveType == "PositionSlave")
      {
        return SlaveType.Position;
      }

      if (slave.SlaveType == "TensionSlave")
      {
        return SlaveType.Tension;
      }

      throw new InvalidDataException(string.Format("Invalid slave type : {0}", slave.SlaveType));
    }

    /// <summary>
    /// Lazily yields every servo expression that does not fit the drive. An expression is kept only
    /// when its version equals `version`, its current equals `current`, and its special case key
    /// matches: both empty, or equal ignoring case. With current 20 and key "", an expression at
    /// current 20 with key "X" is yielded, and one at current 40 is yielded too.
    /// </summary>
    private static IEnumerable<IServoExpression> GetServoExpressionsToRemove(int current, string specialCaseKey, IPropertiesNodeList<IServoExpression> expressions, int version)
    {
      foreach (var expression in expressions)
      {
        if (!expression.Version.Value.Equals(version))
        {
          yield return expression;
          continue;
        }

        if (expression.Current.Value != current)
        {
          yield return expression;
          continue;
        }

        // An empty or whitespace requested key rejects every expression that carries a key of its
        // own.
        if (string.IsNullOrWhiteSpace(specialCaseKey) && !string.IsNullOrWhiteSpace(expression.SpecialCaseKey.Value))
        {
          yield return expression;
          continue;
        }

        // A non-empty requested key rejects expressions whose key differs, ignoring case; "AGILUS"
        // and "Agilus" count as the same key.
        if (!string.IsNullOrWhiteSpace(specialCaseKey) && !expression.SpecialCaseKey.Value.Equals(specialCaseKey, StringComparison.OrdinalIgnoreCase))
        {
          yield return expression;
          continue;
        }
      }
    }

    /// <summary>
    /// True for both back-to-model environments, KRC and WoV; in these, existing objects are reused
    /// and motor/servo expressions are not pruned.
    /// </summary>
    private static bool IsBackToModel()
    {
      return EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel || EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel;
    }

    /// <summary>
    /// Prefix test ignoring case; files with this prefix are left out when the function file list
    /// is rebuilt outside back-to-model.
    /// </summary>
    private static bool IsModelBasedControllerFunctionFile(string fileName)
    {
      return fileName.StartsWith("Ctrl_MDL_", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Exact, case-sensitive mapping of the axis type text; anything else throws
    /// `ArgumentException`.
    /// </summary>
    private static AxisTypeExecution ToAxisTypeExecution(string type)
    {
      switch (type)
      {
        case "Rotator":
          return AxisTypeExecution.Rotator;
        case "Translator":
          return AxisTypeExecution.Translator;
        case "Spindle":
          return AxisTypeExecution.Spindle;
        default:
          throw new ArgumentException("Unknown enum value " + type);
      }
    }

    /// <summary>
    /// "On" and "On_Silent" give `On`; "Async", "CF" and "Deactivated" give `Async`; "Off" depends
    /// on `isSimulatedAxis`; any other value throws.
    /// </summary>
    private static DriveSimulationMode ToDriveSimulationMode(string mode, bool isSimulatedAxis = false)
    {
      switch (mode)
      {
        case "On":
        case "On_Silent":
          return DriveSimulationMode.On;
        case "Async":
        case "CF":
        case "Deactivated":
          return DriveSimulationMode.Async;
        case "Off":
          {
            // 'Off' is a legacy setting. Drives can only actually have 'On' or 'Async'.
            // A simulated axis gets upleveled to 'On' while a real axis gets upleveled to 'Async'.
            if (!isSimulatedAxis)
            {
              // For a real axis, "Off" becomes `Async`.
              return DriveSimulationMode.Async;
            }

            // For a simulated axis, "Off" leaves the switch here and reaches the final return,
            // which gives `On`.
            break;
          }

        default:
          throw new ArgumentException(string.Format("Unknown enum value {0}", mode));
      }

      return DriveSimulationMode.On;
    }

    /// <summary>
    /// Adds or reuses a control parameter with fixed metadata (read-write, min and max "0.0",
    /// boundary "Min") and gives it "PTP" and "CP" value sets. Write access for the set list
    /// depends on `IsLandalia`, so it must already be set when this runs.
    /// </summary>
    private void AddDefaultControlParamter(IDriveParametersKrc driveParameters, string parameterName, uint index, string ptpValue, string continuosPathValue)
    {
      var controlParameter = driveParameters.ControlParameters[parameterName] ?? driveParameters.ControlParameters.AddNew(parameterName);
      controlParameter.Index.SetValue(EnvironmentContext, index);
      controlParameter.Access.SetValue(EnvironmentContext, "rw");
      controlParameter.MinValue.SetValue(EnvironmentContext, "0.0");
      controlParameter.MaxValue.SetValue(EnvironmentContext, "0.0");
      controlParameter.EvalBoundary.SetValue(EnvironmentContext, "Min");
      controlParameter.AddMetaData("Group", "ControllerParameters");
      controlParameter.AddMetaData("IsList", true);
      AccessRightsManager.SetAccessRightsForTools(controlParameter.ParameterSets.GetListNode(), ConditionedAccessList(SmartHmiWriteAccess, !this.IsLandalia));

      // The "PTP" and "CP" sets are added without first checking whether the parameter already
      // holds sets of those names.
      IProperty<string> ptpParamSet = controlParameter.ParameterSets.AddNew("PTP");
      ptpParamSet.SetValue(EnvironmentContext, ptpValue);
      ptpParamSet.AddMetaData("Group", "ControllerParameters");

      IProperty<string> continuosPathParamSet = controlParameter.ParameterSets.AddNew("CP");
      continuosPathParamSet.SetValue(EnvironmentContext, continuosPathValue);
      continuosPathParamSet.AddMetaData("Group", "ControllerParameters");
    }

    /// <summary>
    /// Makes sure both filter lists exist even when they stay empty, and applies the same
    /// `IsLandalia`-dependent tool access to each of them.
    /// </summary>
    private void AddEmptyPreAndPostFilters(IDriveParametersKrc driveParameters)
    {
      driveParameters.Prefilters.EnsureNode();
      driveParameters.Postfilters.EnsureNode();

      AccessRightsManager.SetAccessRightsForTools(driveParameters.Prefilters.GetListNode(), ConditionedAccessList(WovReadAccessAndNotRestorable, !this.IsLandalia));
      AccessRightsManager.SetAccessRightsForTools(driveParameters.Postfilters.GetListNode(), ConditionedAccessList(WovReadAccessAndNotRestorable, !this.IsLandalia));
    }

    /// <summary>
    /// In back-to-model, atom files are kept only if a matching machine-data file exists; their
    /// active flag is taken over, and content too where content exists. In every other environment,
    /// the list is cleared and rebuilt from the machine-data function files.
    /// </summary>
    private void AddForcedAdditionalFunctionFiles(ToolMotor toolMotor, IDriveParametersKrc driveParameters)
    {
      // controller additional function files are dynamic since different controller may provide different files. thus in this method we delete or keep what was given by the model.

      IPropertiesNodeList<IAdditionalFunctionFile> additionalFunctionFiles = driveParameters.AdditionalFunctionFiles;
      if (IsBackToModel())
      {
        // in case of BTM the inactive function files are already present
        if (toolMotor.TheAdditionalFunctionFile == null)
        {
          // With no additional function file in the machine data, every atom file is removed.
          additionalFunctionFiles.Clear();
          return;
        }

        // Iterates over a snapshot, so removing entries from `additionalFunctionFiles` inside the
        // loop does not disturb the enumeration.
        foreach (var atomFile in additionalFunctionFiles.ToArray())
        {
          // Files that carry content are matched through a relative path built from the axis
          // identifier; files without content are matched directly by their stored name.
          if (atomFile.Content.Exists
              && !string.IsNullOrEmpty(atomFile.Content.Value))
          {
            // Sensor Function Files: keep in the model
            var filePathProvider = new FilePathProvider();
            // The axis identifier comes from the tool motor's function file path and is then
            // combined with the atom file's name to form the lookup key.
            string axisIdentifier = filePathProvider.GetAxisIdentifierFromFunctionFilePath(toolMotor.AdditionalFunctionFile);
            string relativeFilePath = filePathProvider.GetRelativeFunctionParameterFilePath(atomFile.Name.Value, axisIdentifier);
            AdditionalCtrlFile existingMadaFile = toolMotor.TheAdditionalFunctionFile.AdditionalCtrlFiles.GetFile(relativeFilePath);

            if (existingMadaFile != null)
            {
              atomFile.IsActive.Value = existingMadaFile.IsActive;
              atomFile.Content.Value = existingMadaFile.TheFile.Xml;
            }
            else
            {
              // A content-bearing file with no counterpart in the machine data is dropped from the
              // model.
              additionalFunctionFiles.Remove(atomFile);
            }
          }
          else
          {
            // Files without content are looked up by their full stored name instead of by a
            // relative path.
            AdditionalCtrlFile existingMadaFile = toolMotor.TheAdditionalFunctionFile.AdditionalCtrlFiles.GetFile(atomFile.Name.Value);
            if (existingMadaFile != null)
            {
              atomFile.IsActive.Value = existingMadaFile.IsActive;
            }
            else
            {
              additionalFunctionFiles.Remove(atomFile);
            }
          }
        }
      }
      else
      {
        // in all other cases all function files must be re-created by the import/Back to Model
        additionalFunctionFiles.Clear();
        // Outside back-to-model, a missing function file means the list stays empty after the
        // `Clear()` above.
        if (toolMotor.TheAdditionalFunctionFile == null)
        {
          return;
        }

        foreach (var madaFile in toolMotor.TheAdditionalFunctionFile.AdditionalCtrlFiles.AdditionalCtrlFile)
        {
          // The file name without its directory is the list key and is used for the prefix test,
          // while `Name` keeps the full `FileName` as given.
          string name = Path.GetFileName(madaFile.FileName);
          if (!IsModelBasedControllerFunctionFile(name))
          {
            var atomFile = additionalFunctionFiles.AddNew(name);
            atomFile.Name.Value = madaFile.FileName;
            atomFile.IsActive.Value = madaFile.IsActive;
            // Content is copied only when the referenced file was loaded; otherwise only the name
            // and the active flag are set.
            if (madaFile.TheFile != null)
            {
              atomFile.Content.Value = madaFile.TheFile.Xml;
            }
          }
        }
      }
    }

    /// <summary>
    /// Syncs both filter lists with the CFCore axis at `driveIndex`: duplicates by ID are removed,
    /// missing IDs are added, and IDs that CFCore does not list are dropped. Filters without an ID
    /// are never touched. Existing prefilters [A, B, A] against CFCore [A, C] become [B, A], then
    /// [B, A, C], then [A, C].
    /// </summary>
    private void AddPreAndPostFilters(int driveIndex, IDriveParametersKrc driveParameters)
    {
      // Runs first so that both lists exist even when CFCore.xml is absent or has no axis at
      // `driveIndex`.
      this.AddEmptyPreAndPostFilters(driveParameters);

      var cfCore = this.MadaFileLoader.GetFile<CFCoreFile>("CFCore.xml");
      if (cfCore == null)
      {
        return;
      }

      // Duplicates are removed before adding, so the "already present" check below sees at most
      // one filter per ID.
      this.EnsureNoDuplicates(driveParameters.Prefilters);
      // When `driveIndex` is past the last CFCore axis, existing filters stay as they are and
      // postfilter duplicates are not removed, because that step comes later.
      if (cfCore.AxisConfiguration.Axis.Count <= driveIndex)
      {
        return;
      }

      CFCoreAxisElement cfCoreAxis = cfCore.AxisConfiguration.Axis[driveIndex];

      // Collects every CFCore prefilter ID; any model filter whose ID is not in this set is
      // removed afterwards.
      var ids = new HashSet<string>();
      foreach (CFCorePreFilterElement preFilterElement in cfCoreAxis.Control.PreFilter)
      {
        if (!ids.Contains(preFilterElement.ID))
        {
          ids.Add(preFilterElement.ID);
        }

        // The ID comparison is ordinal and case-sensitive, so "a" and "A" count as different
        // filters.
        if (!driveParameters.Prefilters.Any(p => p.Id.Exists && p.Id.Value.Equals(preFilterElement.ID)))
        {
          IFilter addedFilter = driveParameters.Prefilters.AddNew();

          addedFilter.Id.SetValue(EnvironmentContext, preFilterElement.ID);

          // A filter added without a config file name keeps whatever default the new node has.
          if (preFilterElement.ConfigFileName != null)
          {
            addedFilter.ConfigFileName.SetValue(EnvironmentContext, preFilterElement.ConfigFileName);
          }
        }
      }

      // Walks backwards so that removing an entry does not shift the indexes still to be visited.
      for (int i = driveParameters.Prefilters.Count - 1; i >= 0; i--)
      {
        IFilter atomFilter = driveParameters.Prefilters[i];
        if (atomFilter.Id.Exists && !ids.Contains(atomFilter.Id.Value))
        {
          driveParameters.Prefilters.Remove(atomFilter);
        }
      }

      // Same sequence for postfilters: remove duplicates, add missing IDs, then drop IDs that
      // CFCore does not list.
      this.EnsureNoDuplicates(driveParameters.Postfilters);

      ids = new HashSet<string>();

      foreach (CFCorePostFilterElement postFilterElement in cfCoreAxis.Control.PostFilter)
      {
        if (!ids.Contains(postFilterElement.ID))
        {
          ids.Add(postFilterElement.ID);
        }

        if (!driveParameters.Postfilters.Any(p => p.Id.Exists && p.Id.Value.Equals(postFilterElement.ID)))
        {
          IFilter addedFilter = driveParameters.Postfilters.AddNew();

          addedFilter.Id.SetValue(EnvironmentContext, postFilterElement.ID);

          if (postFilterElement.ConfigFileName != null)
          {
            addedFilter.ConfigFileName.SetValue(EnvironmentContext, postFilterElement.ConfigFileName);
          }
        }
      }

      // Backward walk for the same reason as for prefilters.
      for (int i = driveParameters.Postfilters.Count - 1; i >= 0; i--)
      {
        IFilter atomFilter = driveParameters.Postfilters[i];
        if (atomFilter.Id.Exists && !ids.Contains(atomFilter.Id.Value))
        {
          driveParameters.Postfilters.Remove(atomFilter);
          continue;
        }
      }
    }

    /// <summary>
    /// Walks from the end and removes a filter when its ID has already been seen, so the last
    /// occurrence of each ID is kept. In [A, B, A], the entry at index 0 is removed. Filters
    /// without an ID are skipped.
    /// </summary>
    private void EnsureNoDuplicates(IPropertiesNodeList<IFilter> filters)
    {
      IList<string> ids = new List<string>();
      for (int i = filters.Count - 1; i >= 0; i--)
      {
        IFilter atomFilter = filters[i];
        if (atomFilter.Id.Exists)
        {
          string id = atomFilter.Id.Value;
          if (ids.Contains(id))
          {
            filters.Remove(atomFilter);
          }
          else
          {
            ids.Add(id);
          }
        }
      }
    }

    /// <summary>
    /// Returns the one catalog drive for the motor id; it throws when there is no catalog, no
    /// entry, or more than one drive for that id.
    /// </summary>
    private IDrive GetCatalogDrive(string motorId)
    {
      if (this.catalogDrives == null)
      {
        throw new InvalidOperationException("The atomizer requires a catalog with drives. No drive catalog given!");
      }

      IList<IDrive> realDriveWithOneMotorId;
      if (!this.catalogDrives.TryGetValue(motorId, out realDriveWithOneMotorId))
      {
        throw new MadaConfigException(string.Format("No drive for motor id '{0}' found in drive catalog!", motorId));
      }

      // An empty list cannot come out of the constructor, which always creates a list holding one
      // drive.
      if (realDriveWithOneMotorId.Count == 0)
      {
        throw new MadaConfigException(string.Format("No drive for motor id '{0}' found in drive catalog!", motorId));
      }

      if (realDriveWithOneMotorId.Count > 1)
      {
        throw new MadaConfigException(string.Format("More than one drive with motor id '{0}' found in drive catalog!", motorId));
      }

      return realDriveWithOneMotorId[0];
    }

    /// <summary>
    /// Asks the provider for a global parameter default of this motor; without a provider, the
    /// caller's fallback is returned unchanged.
    /// </summary>
    private string GetDefaultGlobalParameterValue(string motorId, string key, string defaultValue)
    {
      if (this.defaultValuesProvider != null)
      {
        return this.defaultValuesProvider.GetGlobalParameterValue(motorId, key, defaultValue);
      }

      return defaultValue;
    }

    /// <summary>
    /// Same as the global variant, but for one named parameter set such as "PTP" or "CP".
    /// </summary>
    private string GetDefaultParameterValue(string motorId, string key, string setName, string defaultValue)
    {
      if (this.defaultValuesProvider != null)
      {
        return this.defaultValuesProvider.GetParameterValue(motorId, key, setName, defaultValue);
      }

      return defaultValue;
    }

    /// <summary>
    /// Generic default lookup per motor and key; the fallback's type fixes `T`, so for example
    /// 1000d yields a double.
    /// </summary>
    private T GetDefaultValue<T>(string motorId, string key, T defaultValue)
    {
      if (this.defaultValuesProvider != null)
      {
        return this.defaultValuesProvider.GetValue(motorId, key, defaultValue);
      }

      return defaultValue;
    }

    /// <summary>
    /// Same filtering as `GetServoExpressionsToRemove`, applied to motor expressions: it yields
    /// those whose version, current or special case key does not fit.
    /// </summary>
    private IEnumerable<IMotorExpression> GetMotorExpressionsToRemove(int current, string specialCaseKey, IPropertiesNodeList<IMotorExpression> expressions, int version)
    {
      foreach (var expression in expressions)
      {
        if (!expression.Version.Value.Equals(version))
        {
          yield return expression;
          continue;
        }

        if (expression.Current.Value != current)
        {
          yield return expression;
          continue;
        }

        if (string.IsNullOrWhiteSpace(specialCaseKey) && !string.IsNullOrWhiteSpace(expression.SpecialCaseKey.Value))
        {
          yield return expression;
          continue;
        }

        if (!string.IsNullOrWhiteSpace(specialCaseKey) && !expression.SpecialCaseKey.Value.Equals(specialCaseKey, StringComparison.OrdinalIgnoreCase))
        {
          yield return expression;
          continue;
        }
      }
    }

    /// <summary>
    /// Builds a drive from catalog defaults. In the cabinet environment it uses the drive's
    /// existing motor and servo; elsewhere it creates both, named after the group's motor id, and
    /// attaches them. Each default can be overridden per motor through the provider, except
    /// `MaximalEnergy`, which comes from the group's brake data. The group files are then passed on
    /// to the motor and servo atomizers.
    /// </summary>
    private void ImportDriveForDriveCatalog(MotorServoFileGroup group, ContextInfo contextInfo)
    {
      if (this.Drive == null)
      {
        throw new InvalidOperationException("The atomizer expects a drive but is null!");
      }

      IMotor motor;
      IServo servo;

      if (EnvironmentContext.EnvironmentInfo == EnvironmentInfo.Cabinet)
      {
        motor = this.Drive.Motor;
        servo = this.Drive.Servo;
      }
      else
      {
        // Motor and servo are created under the same motor id, which keeps them in line with the
        // constructor's rule that catalog drives are indexed only when both display names match.
        motor = this.ObjectStoreConnector.Create<IMotor>(group.MotorId);
        motor.DisplayName = group.MotorId;
        this.ObjectStoreConnector.SetProperty("Motor", this.Drive, motor);

        servo = this.ObjectStoreConnector.Create<IServo>(group.MotorId);
        servo.DisplayName = group.MotorId;
        this.ObjectStoreConnector.SetProperty("Servo", this.Drive, servo);
      }

      string motorId = group.MotorId;

      // All following values go into the drive's KRC parameter node.
      IDriveParametersKrc driveParameters = this.ParametersFactory.GetParameters<IDriveParametersKrc>(this.Drive, EnvironmentContext);

      // set MOTOR.CurrentToUse to null and in mada there should be CurrentToUse with 0 in axis file
      driveParameters.CurrentToUse.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "CurrentToUse", 0));
      driveParameters.MotorSpecialCaseKey.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MotorSpecialCaseKey", string.Empty));

      // A new sensor is created and attached on every call of this path.
      var sensor = this.ObjectStoreConnector.Create<ISensor>();
      this.ObjectStoreConnector.SetProperty("Sensor", this.Drive, sensor);

      driveParameters.Type.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "Type", AxisTypeExecution.Rotator));
      driveParameters.MessageDisable.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MessageDisable", 0));
      driveParameters.MotionDriverSimulation.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MotionDriverSimulation", DriveSimulationMode.Async));

      // this property does not exist in the mada file so no group. the value will get added in the tree
      // instead it'll have the expected group.
      driveParameters.MotionDriverSimulation.AddMetaData("Group", "AxisParameters");
      // Each fallback below is used only when the provider is null, or when it returns the
      // fallback for this motor id and key.
      driveParameters.ExtTorqueOfInertia.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "ExtTorqueOfInertia", 0.000655d));

      // MaximalEnergy is now on an expression so no need to generate the empty file
      driveParameters.MaximalEnergy.SetValue(EnvironmentContext, GetMinimalEnergyFromMotorExpressions(group));

      // The acceleration values carry group metadata here in every environment, unlike the
      // real-drive path, which adds it only outside back-to-model.
      driveParameters.RampUpTimeUnderLoad.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "RampUpTimeUnderLoad", 1000d));
      driveParameters.RampUpTimeUnderLoad.AddMetaData("Group", "AccelerationParameters");
      driveParameters.RampStopTime.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "RampStopTime", 375d));
      driveParameters.RampStopTime.AddMetaData("Group", "AccelerationParameters");

      driveParameters.DelayActValue.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "DelayActValue", 1073d));
      driveParameters.DelayCmdValue.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "DelayCmdValue", 1073d));

      driveParameters.InversionPosition.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "InversionPosition", false));
      driveParameters.InversionTorque.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "InversionTorque", false));
      driveParameters.InversionVelocity.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "InversionVelocity", false));

      driveParameters.MasteringChannelName.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MasteringChannelName", "EMD-Data"));
      driveParameters.MasteringType.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MasteringType", "EMD"));

      driveParameters.MonitoringPositionLag.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MonitoringPositionLag", 438d));
      driveParameters.MonitoringPositionLagSoft.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MonitoringPositionLagSoft", 1752d));
      driveParameters.MonitoringSpeed.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MonitoringSpeed", 5848d));
      driveParameters.MonitoringSpeedLag.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "MonitoringSpeedLag", 0d));

      driveParameters.LimitCurrent.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "LimitCurrent", 0d));
      driveParameters.LimitSpeed.SetValue(EnvironmentContext, this.GetDefaultValue(motorId, "LimitSpeed", 0d));

      // The master/slave values are fixed, not provider-based, and their group metadata is added
      // only when `SetValue` returns true.
      if (driveParameters.SlaveType.SetValue(EnvironmentContext, SlaveType.None))
      {
        driveParameters.SlaveType.AddMetaData("Group", "MasterSlaveParameters");
      }

      if (driveParameters.Reversion.SetValue(EnvironmentContext, false))
      {
        driveParameters.Reversion.AddMetaData("Group", "MasterSlaveParameters");
      }

      if (driveParameters.SpeedLag.SetValue(EnvironmentContext, 100d))
      {
        driveParameters.SpeedLag.AddMetaData("Group", "MasterSlaveParameters");
      }

      if (driveParameters.TorqueRatio.SetValue(EnvironmentContext, 1d))
      {
        driveParameters.TorqueRatio.AddMetaData("Group", "MasterSlaveParameters");
      }

      if (driveParameters.PositionLag.SetValue(EnvironmentContext, 20d))
      {
        driveParameters.PositionLag.AddMetaData("Group", "MasterSlaveParameters");
      }

      if (driveParameters.Tensioning.SetValue(EnvironmentContext, 0d))
      {
        driveParameters.Tensioning.AddMetaData("Group", "MasterSlaveParameters");
      }

      // Global control parameters with indexes 0, 1, 2, 3 and 5 (no 4), all read-only; only their
      // values can be changed through the provider.
      AddGlobalControlParameter(driveParameters, "CmdPosDelay", this.GetDefaultGlobalParameterValue(motorId, "CmdPosDelay", "3000.0"), 0, string.Empty, "ro", "Min", "0.0", "0.0");
      AddGlobalControlParameter(driveParameters, "FFCVelocity", this.GetDefaultGlobalParameterValue(motorId, "FFCVelocity", "1.0"), 1, string.Empty, "ro", "MinMax", "0.0", "1.0");
      AddGlobalControlParameter(driveParameters, "FFCTorque", this.GetDefaultGlobalParameterValue(motorId, "FFCTorque", "0.0"), 2, string.Empty, "ro", "MinMax", "0.0", "1.0");
      AddGlobalControlParameter(driveParameters, "CtrlCycle", this.GetDefaultGlobalParameterValue(motorId, "CtrlCycle", "1.0"), 3, string.Empty, "ro", "Min", "1.0", "0.0");
      AddGlobalControlParameter(driveParameters, "CtrlOffset", this.GetDefaultGlobalParameterValue(motorId, "CtrlOffset", "0.0"), 5, string.Empty, "ro", "Min", "0.0", "0.0");

      // Controller parameters with indexes 0 to 3, each with a PTP and a CP value that can be
      // overridden per set name.
      this.AddDefaultControlParamter(driveParameters, "PosGain", 0, this.GetDefaultParameterValue(motorId, "PosGain", "PTP", "78.90"), this.GetDefaultParameterValue(motorId, "PosGain", "CP", "52.50"));
      this.AddDefaultControlParamter(driveParameters, "PosIntTime", 1, this.GetDefaultParameterValue(motorId, "PosIntTime", "PTP", "0.0"), this.GetDefaultParameterValue(motorId, "PosIntTime", "CP", "0.0"));
      this.AddDefaultControlParamter(driveParameters, "VelGain", 2, this.GetDefaultParameterValue(motorId, "VelGain", "PTP", "0.03"), this.GetDefaultParameterValue(motorId, "VelGain", "CP", "0.045"));
      this.AddDefaultControlParamter(driveParameters, "VelIntTime", 3, this.GetDefaultParameterValue(motorId, "VelIntTime", "PTP", "0.18"), this.GetDefaultParameterValue(motorId, "VelIntTime", "CP", "0.45"));

      // Catalog drives get empty filter lists only; CFCore.xml is not read on this path.
      this.AddEmptyPreAndPostFilters(driveParameters);

      // also the files are getting imported again to get the information for the catalog drive motor and servo
      contextInfo.Add("MotorServoFiles", group.Files);
      // The motor atomizer runs before the servo atomizer, and both receive the same context, now
      // holding the group's files under "MotorServoFiles".
      this.AtomizerFactory.GetAtomizer(motor).ImportMada(contextInfo);
      this.AtomizerFactory.GetAtomizer(servo).ImportMada(contextInfo);
    }

    /// <summary>
    /// Fills the drive from axis-file data. Outside back-to-model it first swaps in the motor and
    /// servo of the single catalog drive with the file's motor id and prunes expressions that do
    /// not fit the current and the special case key. It then syncs filters and function files and
    /// copies the remaining axis, delay, inversion, mastering, monitoring, limit and parameter
    /// values.
    /// </summary>
    private void ImportRealDrive(AxisData axisData, Delay driveDelay, Inversion driveInversion, Mastering driveMastering, ToolMotor toolMotor, int driveIndex, int axisIndex, int axisCount)
    {
      if (this.Drive == null)
      {
        throw new InvalidOperationException("The atomizer expects a drive but is null!");
      }

      if (EnvironmentContext.EnvironmentInfo != EnvironmentInfo.KrcBackToModel && EnvironmentContext.EnvironmentInfo != EnvironmentInfo.WoVBackToModel)
      {
        string motorId = toolMotor.TheMotorFile.MotorId;

        // Throws when the catalog is missing or does not hold exactly one drive for this motor id.
        IDrive catalogDrive = this.GetCatalogDrive(motorId);

        this.ObjectStoreConnector.SetProperty("Motor", this.Drive, catalogDrive.Motor);
        this.ObjectStoreConnector.SetProperty("Servo", this.Drive, catalogDrive.Servo);
      }

      IDriveParametersKrc driveParameters = this.ParametersFactory.GetParameters<IDriveParametersKrc>(this.Drive, EnvironmentContext);

      driveParameters.CurrentToUse.SetValue(EnvironmentContext, toolMotor.TheMotorFile.Current);

      // Depending on whether brake data is present, the additional brake properties are either
      // written or removed.
      ImportAdditionalBrake(toolMotor, driveParameters);

      // Pruning is skipped in back-to-model, so expressions already in the model stay untouched
      // there.
      if (!IsBackToModel())
      {
        driveParameters.MotorSpecialCaseKey.SetValue(EnvironmentContext, toolMotor.TheMotorFile.SpecialCaseKey);

        int currentToUse = driveParameters.CurrentToUse.Value;
        string motorSpecialCaseKey = driveParameters.MotorSpecialCaseKey.Value;
        int motorVersion = toolMotor.TheMotorFile.MotorVersion;
        // Pruning uses the current and key just written, so an expression survives only if it
        // matches the motor file's current, version and special case key.
        this.RemoveUnusedMotorServoExpressions(this.Drive.Motor, this.Drive.Servo, currentToUse, motorSpecialCaseKey, motorVersion);

        // Runs after pruning, so expressions keyed "Agilus" are kept or removed under that key
        // first and only then have the key cleared.
        this.RemoveAgilusSpecialCaseKeys(this.Drive);
      }

      // `driveIndex` selects which CFCore axis the filters are synced against.
      this.AddPreAndPostFilters(driveIndex, driveParameters);
      this.AddForcedAdditionalFunctionFiles(toolMotor, driveParameters);

      driveParameters.Type.SetValue(EnvironmentContext, ToAxisTypeExecution(axisData.Type));
      driveParameters.MessageDisable.SetValue(EnvironmentContext, axisData.MessageDisable);
      // The simulated-axis flag is whether the drive's kinematic machine is a synchro move gun; it
      // matters only when the simulation text is "Off".
      DriveSimulationMode simulationMode = ToDriveSimulationMode(axisData.Simulation, this.Drive.GetNode().KinematicMachine.IsSynchroMoveGun());
      driveParameters.MotionDriverSimulation.SetValue(EnvironmentContext, simulationMode);

      driveParameters.ExtTorqueOfInertia.SetValue(EnvironmentContext, toolMotor.ExtTorqueOfInertia);
      driveParameters.MaximalEnergy.SetValue(EnvironmentContext, toolMotor.MaximalEnergy);
      driveParameters.RampUpTimeUnderLoad.SetValue(EnvironmentContext, toolMotor.RampUpTimeUnderLoad);
      driveParameters.RampStopTime.SetValue(EnvironmentContext, toolMotor.RampStopTime);

      // The five optional values below are written only when present; when absent, whatever the
      // node already holds remains.
      if (toolMotor.RampStopTimeWithBrake.HasValue)
      {
        driveParameters.RampStopTimeWithBrake.SetValue(EnvironmentContext, toolMotor.RampStopTimeWithBrake.Value);
      }

      if (toolMotor.SwbTrqFactor.HasValue)
      {
        driveParameters.SwbTrqFactor.SetValue(EnvironmentContext, toolMotor.SwbTrqFactor.Value);
      }

      if (toolMotor.ContinuousCurrent.HasValue)
      {
        driveParameters.ContinuousCurrent.SetValue(EnvironmentContext, toolMotor.ContinuousCurrent.Value);
      }

      if (toolMotor.ContinuousCurrentTime.HasValue)
      {
        driveParameters.ContinuousCurrentTime.SetValue(EnvironmentContext, toolMotor.ContinuousCurrentTime.Value);
      }

      if (toolMotor.KtCharacteristic.HasValue)
      {
        driveParameters.KtCharacteristic.SetValue(EnvironmentContext, toolMotor.KtCharacteristic.Value);
      }

      driveParameters.DelayActValue.SetValue(EnvironmentContext, driveDelay.ActValue);
      driveParameters.DelayCmdValue.SetValue(EnvironmentContext, driveDelay.CmdValue);

      driveParameters.InversionPosition.SetValue(EnvironmentContext, driveInversion.Position);
      driveParameters.InversionTorque.SetValue(EnvironmentContext, driveInversion.Torque);
      driveParameters.InversionVelocity.SetValue(EnvironmentContext, driveInversion.Velocity);

      driveParameters.MasteringChannelName.SetValue(EnvironmentContext, driveMastering.ChannelName);
      driveParameters.MasteringType.SetValue(EnvironmentContext, driveMastering.Type);

      driveParameters.MonitoringPositionLag.SetValue(EnvironmentContext, toolMotor.Monitoring.PositionLag);
      driveParameters.MonitoringPositionLagSoft.SetValue(EnvironmentContext, toolMotor.Monitoring.PositionLagSoft);
      driveParameters.MonitoringSpeed.SetValue(EnvironmentContext, toolMotor.Monitoring.Speed);
      driveParameters.MonitoringSpeedLag.SetValue(EnvironmentContext, toolMotor.Monitoring.SpeedLag);

      driveParameters.LimitCurrent.SetValue(EnvironmentContext, toolMotor.Limit.Current);
      driveParameters.LimitSpeed.SetValue(EnvironmentContext, toolMotor.Limit.Speed);

      // Group metadata is added only outside back-to-model; the same test is written out inline
      // here instead of calling `IsBackToModel()`.
      if (EnvironmentContext.EnvironmentInfo != EnvironmentInfo.KrcBackToModel && EnvironmentContext.EnvironmentInfo != EnvironmentInfo.WoVBackToModel)
      {
        // BTM needs these properties without group meta data...
        driveParameters.MotionDriverSimulation.AddMetaData("Group", "AxisParameters");
        driveParameters.RampUpTimeUnderLoad.AddMetaData("Group", "AccelerationParameters");
        driveParameters.RampStopTime.AddMetaData("Group", "AccelerationParameters");
      }

      // Global parameters are added or updated by name, with every field taken from the parameter
      // file.
      foreach (GlobalParameter globalParameter in toolMotor.TheParameterFile.GlobalParameters)
      {
        AddGlobalControlParameter(driveParameters, globalParameter.Name, globalParameter.Value, globalParameter.Index, globalParameter.Type, globalParameter.Access, globalParameter.EvalBoundary, globalParameter.MinValue, globalParameter.MaxValue);
      }

      foreach (Parameter parameter in toolMotor.TheParameterFile.Parameters)
      {
        // An existing control parameter with this name is reused, so its already stored sets are
        // kept unless the file names them.
        var controlParameter = driveParameters.ControlParameters[parameter.Name] ?? driveParameters.ControlParameters.AddNew(parameter.Name);
        controlParameter.Access.SetValue(EnvironmentContext, parameter.Access);
        controlParameter.EvalBoundary.SetValue(EnvironmentContext, parameter.EvalBoundary);
        controlParameter.Index.SetValue(EnvironmentContext, parameter.Index);
        controlParameter.MinValue.SetValue(EnvironmentContext, parameter.MinValue);
        controlParameter.MaxValue.SetValue(EnvironmentContext, parameter.MaxValue);
        controlParameter.AddMetaData("Group", "ControllerParameters");
        controlParameter.AddMetaData("IsList", true);

        foreach (Set set in parameter.Sets)
        {
          // Sets are matched by name ignoring case; a matching set has its value overwritten, and
          // an unmatched name adds a new set.
          var parameterSet = controlParameter.ParameterSets.FirstOrDefault(s => s.Name.Equals(set.Name, StringComparison.OrdinalIgnoreCase)) ?? controlParameter.ParameterSets.AddNew(set.Name);
          parameterSet.SetValue(EnvironmentContext, set.Value);
          parameterSet.AddMetaData("Group", "ControllerParameters");
        }
      }
    }

    /// <summary>
    /// Without brake data, all five additional-brake properties are removed from the node; with
    /// brake data, all five are written.
    /// </summary>
    private static void ImportAdditionalBrake(ToolMotor toolMotor, IDriveParametersKrc driveParameters)
    {
      if (toolMotor.AdditionalBrake == null)
      {
        driveParameters.AdditionalBrakeOpenTime.Remove();
        driveParameters.AdditionalBrakeCloseTime.Remove();
        driveParameters.AdditionalBrakeDelayTime.Remove();
        driveParameters.AdditionalBrakeHoldingTorque.Remove();
        driveParameters.AdditionalBrakeDisableShortCircuitStop.Remove();
      }
      else
      {
        driveParameters.AdditionalBrakeOpenTime.SetValue(EnvironmentContext, toolMotor.AdditionalBrake.OpenTime);
        driveParameters.AdditionalBrakeCloseTime.SetValue(EnvironmentContext, toolMotor.AdditionalBrake.CloseTime);
        driveParameters.AdditionalBrakeDelayTime.SetValue(EnvironmentContext, toolMotor.AdditionalBrake.DelayTime);
        driveParameters.AdditionalBrakeHoldingTorque.SetValue(EnvironmentContext, toolMotor.AdditionalBrake.HoldingTorque);
        driveParameters.AdditionalBrakeDisableShortCircuitStop.SetValue(EnvironmentContext, toolMotor.AdditionalBrake.DisableShortCircuitStop);
      }
    }

    /// <summary>
    /// Prepares one slave drive, sets its master/slave values from the adapter entry, and imports
    /// it like a main drive through the atomizer factory. In back-to-model it reuses the slave at
    /// `slaveIndex`; otherwise it creates a new one and adds it to `SlaveDrives`.
    /// </summary>
    private void ImportRealSlaveDrive(NextGenAxisElement nextGenAxis, SlaveElement slave, int slaveIndex, ContextInfo contextInfo)
    {
      IDrive drive;
      IDriveParametersKrc driveParameters;

      if (EnvironmentContext.EnvironmentInfo == EnvironmentInfo.KrcBackToModel
        || EnvironmentContext.EnvironmentInfo == EnvironmentInfo.WoVBackToModel)
      {
        // In back-to-model the slave must already exist at this position; fewer slaves than
        // adapter entries stops the import.
        if (this.Drive.SlaveDrives.Count <= slaveIndex)
        {
          throw new InvalidOperationException("Expected slave was not found");
        }

        drive = this.Drive.SlaveDrives[slaveIndex];
      }
      else
      {
        // Slave names are 1-based: index 0 becomes "Slave1".
        string driveName = string.Format("Slave{0}", slaveIndex + 1);

        drive = this.ObjectStoreConnector.Create<IDrive>(driveName);
        drive.DisplayName = driveName;
        this.ObjectStoreConnector.Add(this.Drive.SlaveDrives, drive);
      }

      driveParameters = this.ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);

      // The slave type must be one of the three texts accepted by `GetMode`, or the import throws.
      driveParameters.SlaveType.SetValue(EnvironmentContext, GetMode(slave));

      // Optional slave values overwrite the node only when present in the adapter entry.
      if (slave.Reversion.HasValue)
      {
        driveParameters.Reversion.SetValue(EnvironmentContext, slave.Reversion.Value);
      }

      if (slave.SpeedLag.HasValue)
      {
        driveParameters.SpeedLag.SetValue(EnvironmentContext, slave.SpeedLag.Value);
      }

      if (slave.TorqueRatio.HasValue)
      {
        driveParameters.TorqueRatio.SetValue(EnvironmentContext, slave.TorqueRatio.Value);
      }

      if (slave.PositionLag.HasValue)
      {
        driveParameters.PositionLag.SetValue(EnvironmentContext, slave.PositionLag.Value);
      }

      if (slave.Tensioning.HasValue)
      {
        driveParameters.Tensioning.SetValue(EnvironmentContext, slave.Tensioning.Value);
      }

      // A null context is replaced with a fresh one, so the nested import still gets the keys
      // below.
      if (contextInfo == null)
      {
        contextInfo = new ContextInfo();
      }

      // The keys are overwritten or added because the same context object is reused for every
      // slave in the caller's loop.
      if (contextInfo.ContainsKey("AxisData"))
      {
        contextInfo["AxisData"] = nextGenAxis.AxisFile.AxisData;
      }
      else
      {
        contextInfo.Add("AxisData", nextGenAxis.AxisFile.AxisData);
      }

      if (contextInfo.ContainsKey("DriveDelay"))
      {
        contextInfo["DriveDelay"] = nextGenAxis.AxisFile.Delay;
      }
      else
      {
        contextInfo.Add("DriveDelay", nextGenAxis.AxisFile.Delay);
      }

      if (contextInfo.ContainsKey("DriveInversion"))
      {
        contextInfo["DriveInversion"] = nextGenAxis.AxisFile.Inversion;
      }
      else
      {
        contextInfo.Add("DriveInversion", nextGenAxis.AxisFile.Inversion);
      }

      if (contextInfo.ContainsKey("DriveMastering"))
      {
        // When the axis file has no mastering block, its default mastering is used.
        contextInfo["DriveMastering"] = nextGenAxis.AxisFile.Mastering ?? nextGenAxis.AxisFile.MasteringDefault;
      }
      else
      {
        contextInfo.Add("DriveMastering", nextGenAxis.AxisFile.Mastering ?? nextGenAxis.AxisFile.MasteringDefault);
      }

      if (contextInfo.ContainsKey("ToolMotor"))
      {
        // Only the first tool motor of the axis file is passed on.
        contextInfo["ToolMotor"] = nextGenAxis.AxisFile.ToolMotors[0];
      }
      else
      {
        contextInfo.Add("ToolMotor", nextGenAxis.AxisFile.ToolMotors[0]);
      }

      // `DriveId` becomes the slave's own ID, so the nested `ImportMada` looks up that ID in
      // MMAxisAdapter.xml and can import slaves of this slave.
      if (contextInfo.ContainsKey("DriveId"))
      {
        contextInfo["DriveId"] = slave.ID;
      }
      else
      {
        contextInfo.Add("DriveId", slave.ID);
      }

      // The nested atomizer runs the full `ImportMada` on this context, which also needs
      // "DriveIndex", "AxisIndex" and "AxisCount" from the caller.
      this.AtomizerFactory.GetAtomizer(drive).ImportMada(contextInfo);
    }

    /// <summary>
    /// When the drive's special case key is exactly "Agilus" (a case-sensitive comparison), it
    /// clears that key and the same key on every motor and servo expression carrying it; other keys
    /// are left alone.
    /// </summary>
    private void RemoveAgilusSpecialCaseKeys(IDrive drive)
    {
      IDriveParametersKrc driveParameters = this.ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);
      if (driveParameters.MotorSpecialCaseKey.Exists && driveParameters.MotorSpecialCaseKey.Value == "Agilus")
      {
        driveParameters.MotorSpecialCaseKey.SetValue(EnvironmentContext, string.Empty);

        var motorParameters = this.ParametersFactory.GetParameters<IMotorParameters>(drive.Motor, EnvironmentContext);
        var motorExpressions = motorParameters.Expressions.Where(expression => expression.SpecialCaseKey.Exists && expression.SpecialCaseKey.Value == "Agilus");
        foreach (var motorExpression in motorExpressions)
        {
          motorExpression.SpecialCaseKey.SetValue(EnvironmentContext, string.Empty);
        }

        var servoParameters = this.ParametersFactory.GetParameters<IServoParameters>(drive.Servo, EnvironmentContext);
        var servoExpressions = servoParameters.Expressions.Where(expression => expression.SpecialCaseKey.Exists && expression.SpecialCaseKey.Value == "Agilus");
        foreach (var servoExpression in servoExpressions)
        {
          servoExpression.SpecialCaseKey.SetValue(EnvironmentContext, string.Empty);
        }
      }
    }

    /// <summary>
    /// Removes every motor and servo expression that does not fit the given current, special case
    /// key and version, using the two `Get*ExpressionsToRemove` filters.
    /// </summary>
    private void RemoveUnusedMotorServoExpressions(IMotor motor, IServo servo, int currentToUse, string motorSpecialCaseKey, int version)
    {
      // current 0 is not taken into account for removing expressions since its use
      // in current versions is unknown.
      if (currentToUse <= 0)
      {
        // A current of 0 or below leaves all expressions in place.
        return;
      }

      IMotorParameters motorParameters = this.ParametersFactory.GetParameters<IMotorParameters>(motor, EnvironmentContext);
      IServoParameters servoParameters = this.ParametersFactory.GetParameters<IServoParameters>(servo, EnvironmentContext);
      // Both filter results are turned into lists first, so the expressions are removed only after
      // the lazy iteration over them has finished.
      var motorExpressionsToRemove = this.GetMotorExpressionsToRemove(currentToUse, motorSpecialCaseKey, motorParameters.Expressions, version).ToList();
      var servoExpressionsToRemove = GetServoExpressionsToRemove(currentToUse, motorSpecialCaseKey, servoParameters.Expressions, version).ToList();

      foreach (var expressionToRemove in motorExpressionsToRemove)
      {
        motorParameters.Expressions.Remove(expressionToRemove);
      }

      foreach (var expressionToRemove in servoExpressionsToRemove)
      {
        servoParameters.Expressions.Remove(expressionToRemove);
      }
    }

    /// <summary>
    /// Landalia drives get `Read` rights on the drive for all three tools. Other drives get `All`
    /// on the drive, plus narrower rights on `PropertiesRoot`: `Read` for SmartHMI and `None` for
    /// WorkVisual and the catalog editor. It needs `IsLandalia` and `Drive` set beforehand.
    /// </summary>
    private void SetAccessRights()
    {
      using (Logger.CreateBracket("SetAccessRightsForDrive"))
      {
        if (this.IsLandalia)
        {
          AccessRightsManager.SetAccessRightsForTool(this.Drive, KnownTools.SmartHMI, BelneVel.AtomsServices.AccessRights.AccessRights.Read, BelneVel.AtomsServices.AccessRights.AccessRights.Fatal);
          AccessRightsManager.SetAccessRightsForTool(this.Drive, KnownTools.WorkVisual, BelneVel.AtomsServices.AccessRights.AccessRights.Read, BelneVel.AtomsServices.AccessRights.AccessRights.Fatal);
          AccessRightsManager.SetAccessRightsForTool(this.Drive, KnownTools.CatalogEditor, BelneVel.AtomsServices.AccessRights.AccessRights.Read, BelneVel.AtomsServices.AccessRights.AccessRights.None);
        }
        else
        {
          AccessRightsManager.SetAccessRightsForTool(this.Drive, KnownTools.SmartHMI, BelneVel.AtomsServices.AccessRights.AccessRights.All, BelneVel.AtomsServices.AccessRights.AccessRights.Warning);
          AccessRightsManager.SetAccessRightsForTool(this.Drive, KnownTools.WorkVisual, BelneVel.AtomsServices.AccessRights.AccessRights.All, BelneVel.AtomsServices.AccessRights.AccessRights.Warning);
          AccessRightsManager.SetAccessRightsForTool(this.Drive, KnownTools.CatalogEditor, BelneVel.AtomsServices.AccessRights.AccessRights.All, BelneVel.AtomsServices.AccessRights.AccessRights.Read);

          AccessRightsManager.SetAccessRightsForTool(this.Drive.PropertiesRoot, KnownTools.SmartHMI, BelneVel.AtomsServices.AccessRights.AccessRights.Read, BelneVel.AtomsServices.AccessRights.AccessRights.None);
          AccessRightsManager.SetAccessRightsForTool(this.Drive.PropertiesRoot, KnownTools.WorkVisual, BelneVel.AtomsServices.AccessRights.AccessRights.None, BelneVel.AtomsServices.AccessRights.AccessRights.Restricted);
          AccessRightsManager.SetAccessRightsForTool(this.Drive.PropertiesRoot, KnownTools.CatalogEditor, BelneVel.AtomsServices.AccessRights.AccessRights.None, BelneVel.AtomsServices.AccessRights.AccessRights.Restricted);
        }
      }
    }
  }
}
