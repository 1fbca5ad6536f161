/*
 * Builds the list of project mappings for one cabinet from SAP order data. The cabinet barcode
 * leads to an ATD file (by serial number) and a BSI file (by material number), which are parsed
 * and checked against each other. GetMappings then gathers mappings in a fixed order: controller
 * parts, optional cabinet parts, optional robot parts, topology-referenced mappings, forced
 * mappings, the robot element and cabinet identity parameters. Finally it derives the firmware
 * version and applies exclusions. The mapping path on MappingReader is set before any
 * CreateMapping call, and several steps depend on earlier additions, so the order matters.
 */
namespace BelneVel.ProjectGenerator.Implementation
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using BelneVel.Contracts;
  using BelneVel.CoreUtil;
  using BelneVel.CoreUtil.ExtensionMethods;
  using BelneVel.CoreUtil.ExceptionHandling;
  using BelneVel.CoreUtil.IO;
  using BelneVel.ProjectGenerator.Mappings;
  using BelneVel.ProjectGenerator.Parser;

  using JetBrains.Annotations;

  internal class SapInputReader : LightWeightService, IInputReader
  {
    public IFileSystemAccess FileSystemAccess
    {
      get;
      private set;
    }

    /// <summary>
    /// Static, so each construction replaces the environment seen by every instance and by the
    /// static helpers of this class.
    /// </summary>
    internal static IGeneratorEnvironment Environment
    {
      get;
      private set;
    }

    internal IParser AtdParser
    {
      get;
      private set;
    }

    internal IParser BsiKRobParser
    {
      get;
      private set;
    }

    internal IParser BsiParser
    {
      get;
      private set;
    }

    internal IMappingReader MappingReader
    {
      get;
      private set;
    }

    internal MappingValidator MappingValidator
    {
      get;
      private set;
    }

    /// <summary>
    /// All dependencies are null-checked, and the validator is built on the same mapping reader
    /// that later creates the mappings it validates.
    /// </summary>
    public SapInputReader(IServiceProvider serviceProvider, IGeneratorEnvironment environment, IMappingReader mappingReader, IParser atdParser, IParser bsiParser, IParser bsiKrobParser, IFileSystemAccess fileSystemAccess)
        : base(serviceProvider)
    {
      Environment = environment ?? throw new ArgumentNullException("environment");
      this.MappingReader = mappingReader ?? throw new ArgumentNullException("mappingReader");
      this.MappingValidator = new MappingValidator(this.MappingReader);
      AtdParser = atdParser ?? throw new ArgumentNullException("atdParser");
      BsiParser = bsiParser ?? throw new ArgumentNullException("bsiParser");
      BsiKRobParser = bsiKrobParser ?? throw new ArgumentNullException("bsiKrobParser");
      FileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException("fileSystemAccess");
    }

    /// <summary>
    /// Runs the whole pipeline and returns the final mapping list, or throws a user-level exception
    /// as soon as a required file, mapping or consistency check fails.
    /// </summary>
    public IList<Mapping> GetMappings()
    {
      // The barcode article number selects the BSI file and the barcode serial number selects the
      // ATD file; both are later compared against the ATD contents.
      var barcode = BarcodeParser.Parse(Environment.GetParameter("Barcode"));

      var materialNumberCabinet = barcode.ArticleNumber;
      var serialNumberCabinet = barcode.SerialNumber;
      var atdFullFileName = CreateAtdFullPath(FileSystemAccess, Environment, serialNumberCabinet);
      var bsiFullFileName = CreateBsiFullPath(FileSystemAccess, Environment, Environment.BsiCsvPaths, materialNumberCabinet);
      var bsi = this.BsiParser.Parse<BsiParameter>(bsiFullFileName);
      LogHelper.WriteInfo("Successfully parsed BSI-File ({0})", 10, bsiFullFileName);
      var atd = this.AtdParser.Parse<AtdParameter>(atdFullFileName);

      // A robot that is ordered but has no transformation path is only logged as an error;
      // processing continues, and AddRobot may later fill in a default path.
      if (string.IsNullOrEmpty(atd.TrafoPath) && !string.IsNullOrEmpty(atd.MaterialNumberRobot))
      {
        LogHelper.WriteError("MADA-Path  doesn't exist, but the robot is ordered ({0})", 404, atd.MaterialDescriptionRobot);
      }

      LogHelper.WriteInfo("Successfully parsed ATD-File ({0})", 10, atdFullFileName);

        // Runs before any environment parameter is written, so a barcode that does not match the
        // ATD data leaves the environment unchanged.
        ValidateParameter(atd, materialNumberCabinet, serialNumberCabinet);
      Environment.SetParameter("MaterialDescriptionController", atd.MaterialDescriptionController);
      Environment.SetParameter("MaterialDescriptionRobot", atd.MaterialDescriptionRobot);
      Environment.SetParameter("MaterialDescriptionCabinet", atd.MaterialDescriptionCabinet);

        // The mapping root joins RootPath with MappingPath, and the BSI header product selects the
        // subfolder that MappingReader reads from.
        var mappingRoot = Path.Combine(Environment.RootPath, Environment.MappingPath);

      // Set mapping path
      this.MappingReader.MappingPath = Path.Combine(mappingRoot, bsi.Header.Product);

      // Prints the values as they come from the ATD file, before AddRobot applies any default
      // machine or transformation path.
      WriteProductHeader(bsi, atd);

      var result = new List<Mapping>();

      // Controller parts are added first, so they take precedence when cabinet parts with the same
      // id are skipped as duplicates.
      AddControllerComponents(bsi, result);

      if (!string.IsNullOrEmpty(atd.MaterialNumberCabinet))
      {
        LogHelper.WriteInfo("Materialnumber '" + atd.MaterialNumberCabinet + "' for cabinet available.", 546);
        // A cabinet material number without any configured cabinet BSI directory is a
        // configuration error, so it fails here before any file lookup.
        if (!Environment.BsiCabinetCsvPaths.Any())
        {
          LogHelper.WriteError("Invalid Config - File Parameter 'BsiCabinetCsvPath' is missing", 438);
          throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.InvalidIniFileMissingParameter, "BsiCabinetCsvPath");
        }

        var bsiCabinetFullFileName = CreateBsiFullPath(FileSystemAccess, Environment, Environment.BsiCabinetCsvPaths, atd.MaterialNumberCabinet);
        var bsiCabinet = BsiParser.Parse<BsiCabinetParameter>(bsiCabinetFullFileName);
        LogHelper.WriteInfo("Successfully parsed cabinet BSI-File ({0})", 13, bsiCabinetFullFileName);

        AddAdditionalCabinetComponents(bsiCabinet, atd, result);
      }
      else
      {
        LogHelper.WriteInfo("No materialnumber for cabinet available. Skip adding cabinet components.", 336);
      }


      if (!string.IsNullOrEmpty(atd.MaterialNumberRobot))
      {
          AddAdditionalRobotComponents(atd.MaterialNumberRobot, result);
      } else
      {
        LogHelper.WriteInfo("No materialnumber for robot available. Skip adding robot components.", 346);
      }

      // Only mappings created for unresolved topology references come back here; elements that
      // match existing mappings are linked in place.
      result.AddRange(this.GetTopologieItems(result.Where(m => m is TopologyMapping).Cast<TopologyMapping>(), result));

      // Runs after topology items are added, so mappings created from topologies can force further
      // mappings as well; forced mappings are appended without comparing their ids to those
      // already present.
      result.AddRange(this.GetForcedMappings(result.Where(em => em.ForceMappings != null)));

      // Needs the cabinet mapping gathered above, and AddCabinetParameter needs both the cabinet
      // and the system software release mapping, so these calls come after all parts are
      // collected.
      AddRobot(atd, result);

      AddCabinetParameter(serialNumberCabinet, materialNumberCabinet, result);

      SetEnvironmentParameter(result);

      // Runs last, so exclusions apply to every mapping gathered in the steps above.
      RemoveExcludes(result);

      return result;
    }

    /// <summary>
    /// Uses the controller entry whose material number equals the ATD controller number exactly;
    /// leading zeros are not trimmed here, unlike in ValidateParameter.
    /// </summary>
    private void AddAdditionalCabinetComponents(BsiCabinetParameter bsiCabinetParameter, AtdParameter atdParameter, List<Mapping> result)
    {
      var matchingController = bsiCabinetParameter.CabinetControllers.FirstOrDefault(x => x.MaterialNumber.Equals(atdParameter.MaterialNumberController));
      if (matchingController == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.SapMissingControllerInformation, bsiCabinetParameter.FileName, atdParameter.MaterialNumberController);
      }
      LogHelper.WriteInfo("List of used cabinet parts from cabinet BSI-File:" + bsiCabinetParameter.FileName, 344);
      // The matching controller's parts come before the cabinet-wide parts, and unknown parts are
      // reported rather than ignored.
      foreach (var cabinetMapping in this.ConvertPartListToMappings(matchingController.PartsList.Concat(bsiCabinetParameter.CabinetPartsList), false))
      {
        // The check runs against the growing result, so an id already added by the controller list
        // or earlier in this loop keeps its first mapping.
        if (result.Any(x => x.Id.Equals(cabinetMapping.Id)))
        {
          LogHelper.WriteInfo("   Ignore duplicated Id '" + cabinetMapping.Id + "' from cabinet BSI-File " + bsiCabinetParameter.FileName, 875);
          continue;
        }
        result.Add(cabinetMapping);
      }
    }

    /// <summary>
    /// SingleOrDefault throws when more than one cabinet or software release mapping exists; a
    /// missing one raises the missing cabinet definition error.
    /// </summary>
    internal static void AddCabinetParameter(string serialNumberCabinet, string materialNumberCabinet, IEnumerable<Mapping> result)
    {
      var list = result as IList<Mapping> ?? result.ToList();
      var cabinet = list.SingleOrDefault(m => m.MappingType == MappingType.Cabinet);
      var systemSoftwareReleaseMapping = list.SingleOrDefault(m => m.MappingType == MappingType.SystemSoftwareRelease);

      if (cabinet == null || systemSoftwareReleaseMapping == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.SAPMissingCabinetDefinition);
      }

      if (cabinet.Parameters == null)
      {
        cabinet.Parameters = new MappingDictionary();
      }

      // Overwrites any values the cabinet mapping already had with the barcode serial and article
      // numbers.
      cabinet.Parameters["SerialNumber"] = serialNumberCabinet;
      cabinet.Parameters["MaterialNumber"] = materialNumberCabinet;
    }

    /// <summary>
    /// Appends one robot element built from the ATD data, filling empty values with defaults from
    /// the transformation and cabinet mappings.
    /// </summary>
    internal static void AddRobot(AtdParameter atdParameter, ICollection<Mapping> result)
    {
      var catalogName = "Robots";

      var elementMappings = MappingFilter.ReturnElementMappings(result);
      var trafoMapping = MappingFilter.ReturnTrafoMapping(elementMappings);
      var cabinetMapping = MappingFilter.ReturnCabinetMapping(elementMappings);

      // The cabinet mapping is required because it supplies the default transformation path and
      // the fallback catalog name.
      if (cabinetMapping == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.MappingNotFound, "Cabinet");
      }

      string defaultCatalogName;
      // An empty ATD transformation path is replaced by the cabinet's DefaultTrafoPath when
      // present; the info line is logged only when no robot is ordered.
      if (string.IsNullOrEmpty(atdParameter.TrafoPath))
      {
        if (cabinetMapping.Parameters.TryGetValue("DefaultTrafoPath", out defaultCatalogName))
        {
          atdParameter.TrafoPath = defaultCatalogName;
        }

        if (string.IsNullOrEmpty(atdParameter.MaterialNumberRobot))
        {
          LogHelper.WriteInfo("TrafoPath is not defined! Add default TrafoPath {0} to Project", 666, atdParameter.TrafoPath);
        }
      }

      // With no machine name and no robot description, the default machine is used and its catalog
      // replaces "Robots", even when that catalog is null. With no machine name but a description
      // present, the catalog stays "Robots".
      if (string.IsNullOrEmpty(atdParameter.TrafoName))
      {
        if (string.IsNullOrEmpty(atdParameter.MaterialDescriptionRobot))
        {
          catalogName = SetDefaultKinematicMachine(atdParameter, cabinetMapping, trafoMapping);
        }
      }
      else
      {
        // With a machine name, the transformation mapping's RobotCatalogName wins, then a
        // non-empty cabinet RobotCatalogName; otherwise the catalog stays "Robots".
        if (trafoMapping != null && trafoMapping.Parameters.TryGetValue("RobotCatalogName", out defaultCatalogName))
        {
          catalogName = KinematicCatalog.ToAvailableKCatCatalog(defaultCatalogName);
        }
        else if (cabinetMapping.Parameters.TryGetValue("RobotCatalogName", out string robotCatalogName) && !string.IsNullOrEmpty(robotCatalogName))
        {
          catalogName = KinematicCatalog.ToAvailableKCatCatalog(robotCatalogName);
        }
      }


      var robotParameters = new MappingDictionary { { "TrafoPath", atdParameter.TrafoPath }, { "SerialNumber", atdParameter.SerialNumberRobot } };

      // The robot id equals its material number, which is "DefaultMachine" after
      // SetDefaultKinematicMachine.
      var robot = new ElementMapping
      {
        ArticelNumber = atdParameter.MaterialNumberRobot,
        CatalogElement = atdParameter.TrafoName,
        CatalogName = catalogName,
        Id = atdParameter.MaterialNumberRobot,
        MappingType = MappingType.Robot,
        VendorName = "BelneVel GmbH",
        Parameters = robotParameters
      };

      result.Add(robot);
    }

    /// <summary>
    /// Tries each directory under RootPath with each file mask in turn and returns the first
    /// combination that yields exactly one file. Zero or several matches move on to the next mask
    /// or directory, and throws when none is unique.
    /// </summary>
    internal static string CreateBsiFullPath(IFileSystemAccess fileSystemAccess, IGeneratorEnvironment environment, IEnumerable<string> subPaths, string materialNumberCabinet)
    {
      foreach (var bsiPath in subPaths)
      {
        foreach (var mask in BsiFileHelper.BsiNameMasks(materialNumberCabinet))
        {
          var bsiBasePath = Path.Combine(environment.RootPath, bsiPath);
          LogHelper.WriteInfo("Looking for BSI-file with mask '" + mask + "' in directory '" + bsiBasePath + "'", 352);
          var bsiFiles = fileSystemAccess.GetFilesByExtension(bsiBasePath, mask, SearchOption.TopDirectoryOnly).ToArray();
          if (bsiFiles.Length == 1)
          {
            LogHelper.WriteInfo("BSI-File found: '" + bsiFiles[0] + "'", 362);
            return bsiFiles[0];
          }
        }
      }

      throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.ConfigFileNotFound, "unique BSI file with materialnumber '" + materialNumberCabinet + "'");
    }

    /// <summary>
    /// Compares while ignoring leading zeros, so "000123" and "123" are equal. The barcode article
    /// number is checked against the ATD controller material number.
    /// </summary>
    internal static void ValidateParameter(AtdParameter atdParameter, string materialNumberCabinet, string serialNumberCabinet)
    {
      if (atdParameter.SerialNumberCabinet.TrimStart('0') != serialNumberCabinet.TrimStart('0'))
      {
        throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.SAPInvalidCabinetSerialNumber, serialNumberCabinet, atdParameter.SerialNumberCabinet);
      }

      if (atdParameter.MaterialNumberController.TrimStart('0') != materialNumberCabinet.TrimStart('0'))
      {
        throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.SAPInvalidCabinetMaterialNumber, materialNumberCabinet, atdParameter.MaterialNumberController);
      }
    }

    internal FileInfo CreateKRobFileInfo(IFileSystemAccess fileSystemAccess, IGeneratorEnvironment environment, string materialNumberCabinet)
    {
      // Uses the last 10 characters of the number; a number shorter than 10 characters is used
      // whole.
      var kRobFileName = materialNumberCabinet.Substring(Math.Max(0, materialNumberCabinet.Length - 10)) + "_ROBINFO.csv";

      // For example, "1234567890123" gives "4567890123_ROBINFO.csv". The directories are used as
      // configured, without joining RootPath, and the first one containing the file wins.
      foreach (var kRobFilePath in environment.BsiKRobCsvPaths)
      {
        LogHelper.WriteInfo("Looking for file '" + kRobFileName + "' in directory '" + kRobFilePath + "'", 350);
        var fileName = Path.Combine(kRobFilePath, kRobFileName);
        if (fileSystemAccess.FileExists(fileName))
        {
          return new FileInfo(fileName);
        }
      }

      // A missing file is not an error; the caller then adds no robot parts.
      LogHelper.WriteInfo("No KRob-file '{0}' for additional robot components available.", 340, kRobFileName);
      return null;
    }

    /// <summary>
    /// Resolves the elements of each ComDTM topology after merging in its child topologies. Each
    /// element is linked to an existing mapping when one matches by id or base SAP id. Otherwise a
    /// mapping is created for it unless it is the root element.
    /// </summary>
    internal IEnumerable<Mapping> GetTopologieItems(IEnumerable<TopologyMapping> topMappings, ICollection<Mapping> knownMappings)
    {
      var result = new List<Mapping>();
      var allTopologyMappings = topMappings as IList<TopologyMapping> ?? topMappings.ToList();
      foreach (var topologyMapping in allTopologyMappings.Where(tm => tm.MappingType == MappingType.ComDTM))
      {
        // Mutates the topology's element list before the loop below enumerates it, so merged child
        // elements are resolved too.
        this.IncludeChildTopologies(topologyMapping, allTopologyMappings);
        foreach (var tElement in topologyMapping.Topologie)
        {
          var topologieElement = tElement;
          // knownMappings does not receive mappings created here, so two elements with the same
          // unmatched id each get their own CreateMapping result.
          var fMapping = knownMappings.FirstOrDefault(m => m.Id == topologieElement.MappingId || IdHelper.GetBaseSapId(m.Id) == topologieElement.MappingId);
          if (fMapping != null)
          {
            // A matching mapping that is not an ElementMapping leaves the element linked to its
            // topology with a null mapping.
            topologieElement.Mapping = fMapping as ElementMapping;
            topologieElement.TopologyMapping = topologyMapping;
          }
          else if (!topologieElement.IsRootElement())
          {
            var mapping = this.MappingReader.CreateMapping(topologieElement.MappingId);
            if (mapping is ElementMapping)
            {
              var mp = mapping as ElementMapping;
              topologieElement.Mapping = mp;
              topologieElement.TopologyMapping = topologyMapping;
              result.Add(mp);
            }
            else
            {
              // A created mapping of another kind is a hard error, while no mapping at all only
              // produces a warning and leaves the element unresolved.
              if (mapping != null)
              {
                throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.MappingTypeUnexpected, mapping.GetType().Name);
              }

              LogHelper.WriteWarning("The referenced mapping ({0}) from topology element ({1}) was not found! Please specify a mapping!", 331, topologieElement.MappingId, topologieElement.Id);
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Copies the elements of each referenced child topology into tm as a chain hung below the
    /// referencing element. Existing elements below that point are moved under the inserted copies.
    /// </summary>
    internal void IncludeChildTopologies(TopologyMapping tm, IEnumerable<TopologyMapping> topologyMappings)
    {
      // The list is materialised, so cTopologies holds only the elements of tm that were present
      // before this call.
      var cTopologies = tm.Topologie.Where(te => te.ChildTopology != null).ToList();
      var allTopologyMappings = topologyMappings as IList<TopologyMapping> ?? topologyMappings.ToList();
      var newTopologies = new List<TopologieElement>();

      foreach (var topologie in cTopologies)
      {
        var iIndex = 0;
        var cParentId = topologie.Id;
        var previousParentId = cParentId;
        // cParentId and previousParentId persist across child elements, so the second child's
        // chain starts below the last copy of the first child.
        foreach (var childIdElement in topologie.ChildTopology.ChildElements)
        {
          var iTopIndex = 0;
          // iIndex counts every child element, including ones with no matching topology, and
          // restarts at zero for each referencing element.
          iIndex = iIndex + 1;
          var cTopMapping = allTopologyMappings.FirstOrDefault(m => m.Id == childIdElement.ChildId || IdHelper.GetBaseSapId(m.Id) == childIdElement.ChildId);
          if (cTopMapping != null)
          {
            foreach (var cTop in cTopMapping.Topologie)
            {
              // Ids join the 1-based child index with the 0-based element index, so the first
              // element of the second child becomes "20".
              var nTop = new TopologieElement(cTop) { Id = string.Format("{0}{1}", iIndex, iTopIndex) };
              if (nTop.IsRootElement())
              {
                // Only the copied root element takes the port given by the reference; the other
                // copies keep the port from the copy.
                nTop.ParentPort = childIdElement.ParentPort;
              }

              nTop.ParentId = cParentId;
              cParentId = nTop.Id;
              iTopIndex = iTopIndex + 1;
              // Searches only the original elements of tm, because the copies are added after the
              // loops.
              previousParentId = RearrangeNextParentElement(tm, previousParentId, nTop);
              newTopologies.Add(nTop);
            }
          }
        }
      }

      tm.Topologie.AddRange(newTopologies);
    }

    /// <summary>
    /// Sets Environment.FirmwareVersion from the system software release mapping, checking it
    /// against the installed KSS version when only major and minor are given.
    /// </summary>
    internal void SetEnvironmentParameter(IEnumerable<Mapping> result)
    {
      var systemSoftwareReleaseMapping = MappingFilter.ReturnSystemSoftwareReleaseMapping(result.OfType<ElementMapping>());
      if (systemSoftwareReleaseMapping == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.SAPMissingCabinetDefinition);
      }

      // Without an IExternalFileHelper service the firmware version is left untouched.
      var extFileAccess = this.ServiceProvider.GetService(typeof(IExternalFileHelper)) as IExternalFileHelper;
      if (systemSoftwareReleaseMapping.MappingType == MappingType.SystemSoftwareRelease && extFileAccess != null)
      {
        BelneVel.Contracts.Version firmwareVersion;
        string sFirmwareVersion;
        // A missing FirmwareVersion yields System.Version 0.0, and a malformed string makes the
        // System.Version constructor throw. For System.Version, a two-part string such as "8.6"
        // leaves Build at -1.
        firmwareVersion = new BelneVel.Contracts.Version(systemSoftwareReleaseMapping.Parameters.TryGetValue("FirmwareVersion", out sFirmwareVersion) ? new System.Version(sFirmwareVersion) : new System.Version());
        // With no build component, the KSS version must share major and minor with the configured
        // version and is then used in full.
        if (firmwareVersion.Build == -1)
        {
          var kssVersion = extFileAccess.GetKSSVersion(systemSoftwareReleaseMapping);
          if ((kssVersion.Major != firmwareVersion.Major) || (kssVersion.Minor != firmwareVersion.Minor))
          {
            throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.ActionGeneratorVersionValidation, kssVersion.ToString(), firmwareVersion.ToString());
          }

          Environment.FirmwareVersion = kssVersion;
        }
        else
        {
          Environment.FirmwareVersion = firmwareVersion;
        }
      }
    }

    /// <summary>
    /// Pads the serial number to 18 digits, so "12345" looks for "000000000000012345.csv". The
    /// first configured directory holding that file wins.
    /// </summary>
    private static string CreateAtdFullPath(IFileSystemAccess fileSystemAccess, IGeneratorEnvironment environment, string serialNumberCabinet)
    {
      var atdFileName = serialNumberCabinet.PadLeft(18, '0') + ".csv";

      foreach (var atdPath in environment.AtdCsvPaths)
      {
        var path = Path.Combine(atdPath, atdFileName);
        LogHelper.WriteInfo("Looking for file '" + atdFileName + "' in directory '" + atdPath + "'", 351);
        if (fileSystemAccess.FileExists(path))
        {
          return path;
        }
      }

      throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.ConfigFileNotFound, atdFileName);
    }

    /// <summary>
    /// Moves the original element that hung below nextOuterParentId on the same port under the
    /// inserted copy, and returns the id the next copy should compare against.
    /// </summary>
    private static string RearrangeNextParentElement(TopologyMapping tm, string nextOuterParentId, TopologieElement insertedElement)
    {
      var cParent = tm.Topologie.FirstOrDefault(x => x.ParentId == nextOuterParentId && x.ParentPort == insertedElement.ParentPort);
      if (cParent == null)
      {
        return nextOuterParentId;
      }

      cParent.ParentId = insertedElement.Id;
      return insertedElement.Id;
    }

    /// <summary>
    /// The outer list is taken before any removal, so a mapping removed by an earlier exclude still
    /// applies its own excludes. The backward index loop keeps RemoveAt from skipping entries.
    /// </summary>
    private static void RemoveExcludes(IList<Mapping> mappings)
    {
      foreach (var elementMapping in mappings.Where(m => m.ExcludeMappings != null && m.ExcludeMappings.Count > 0).ToList())
      {
        foreach (var excludeMapping in elementMapping.ExcludeMappings)
        {
          for (var i = mappings.Count - 1; i >= 0; i--)
          {
            // An exclude id may list several ids separated by ';', and each part is compared with
            // the base SAP id of the candidate.
            if (IdHelper.IdMatched(excludeMapping.Id, mappings[i]) || excludeMapping.Id.Split(';').Any(x => IdHelper.GetBaseSapId(mappings[i].Id) == x))
            {
              LogHelper.WriteInfo("Mapping {0} ({1}) excludes mapping {2} ({3})", 0, elementMapping.Id, elementMapping.Description, mappings[i].Id, mappings[i].Description);
              mappings.RemoveAt(i);
            }
          }
        }
      }
    }

    /// <summary>
    /// Marks the robot as "DefaultMachine" and takes the machine name and catalog from the cabinet
    /// mapping. A transformation mapping that has DefaultMachineName overrides both. Returns null
    /// when no catalog is found.
    /// </summary>
    private static string SetDefaultKinematicMachine(AtdParameter atdParameter, ElementMapping cabinetMapping, ElementMapping trafoMapping)
    {
      atdParameter.MaterialNumberRobot = "DefaultMachine";
      if (cabinetMapping.Parameters.TryGetValue("DefaultMachineName", out string val))
      {
        atdParameter.TrafoName = val;
      }

      string catalogName = null;
      if (cabinetMapping.Parameters.TryGetValue("DefaultCatalogName", out val))
      {
        catalogName = KinematicCatalog.ToAvailableKCatCatalog(val);
      }

      // The transformation mapping's DefaultCatalogName is read only when that mapping also has
      // DefaultMachineName.
      if (trafoMapping != null && trafoMapping.Parameters.ContainsKey("DefaultMachineName"))
      {
        if (trafoMapping.Parameters.TryGetValue("DefaultMachineName", out val))
        {
          atdParameter.TrafoName = val;
        }

        if (trafoMapping.Parameters.TryGetValue("DefaultCatalogName", out val))
        {
          catalogName = KinematicCatalog.ToAvailableKCatCatalog(val);
        }
      }

      LogHelper.WriteInfo("Trafoname is not defined! Add default Machine {0} to Project", 666, atdParameter.TrafoName);
      LogHelper.WriteInfo("Use Catalog {0} to get DefaultMachine Catalogelement", 666, catalogName);

      return catalogName;
    }


    /// <summary>
    /// Adds the parts from the robot-info file that have known mappings. Unknown parts are skipped
    /// silently, and no check is made for ids already in result.
    /// </summary>
    private void AddAdditionalRobotComponents([NotNull] string materialNumberRobot, [NotNull] List<Mapping> result)
      {
        if (materialNumberRobot == null)
        {
            throw new ArgumentNullException("materialNumberRobot");
        }

        if (result == null)
        {
            throw new ArgumentNullException("result");
        }

        // The robot material number, not the cabinet one, selects the robot-info file despite the
        // parameter name.
        var kRobFileInfo = this.CreateKRobFileInfo(this.FileSystemAccess, Environment, materialNumberRobot);
        if (kRobFileInfo == null)
        {
          return;
        }

        var bsiKRob = this.BsiKRobParser.Parse<BsiKRobParameter>(kRobFileInfo.FullName);

        LogHelper.WriteInfo("Successfully parsed BSIKRob-File ({0})", 10, kRobFileInfo);

        LogHelper.WriteInfo("List of additional robot parts from BSIKRob-File:", 334);
        var robMappings = this.ConvertPartListToMappings(bsiKRob.RobotPartsList, true);
        if (!robMappings.Any())
        {
          LogHelper.WriteInfo(" No additional robot components available.", 335);
        }

        result.AddRange(robMappings);
      }
      private void AddControllerComponents(BsiParameter bsiParameter, List<Mapping> result)
    {
      LogHelper.WriteInfo("List of used controller parts from BSI-File:", 332);
      var controllerMappings = this.ConvertPartListToMappings(bsiParameter.PartsList);
      result.AddRange(controllerMappings);
    }

    /// <summary>
    /// Converts each part into a mapping and logs it. An unsupported part throws at once. Missing
    /// mappings and invalid ComDTM child references are collected, so every problem is logged
    /// before a single exception is thrown.
    /// </summary>
    private List<Mapping> ConvertPartListToMappings([NotNull] IEnumerable<PartsListItem> partsList, bool ignoreUnknownMapping = false)
    {
        if (partsList == null)
        {
            throw new ArgumentNullException("partsList");
        }

        var resultList = new List<Mapping>();
      bool missingMappingAsError = false;
      bool missingReferenceAsError = false;
      foreach (var item in partsList)
      {
        var partMapping = this.MappingReader.CreateMapping(item.Id, item.Description, item.ArticleNumber);
        if (partMapping != null)
        {

          if (partMapping.MappingType == MappingType.NotSupported)
          {
            throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.BsiPartNotSupported, item.Id, item.ArticleNumber, item.Description);
          }
          if ((partMapping is TopologyMapping) && (partMapping as TopologyMapping).MappingType == MappingType.ComDTM)
          {
            // Each ComDTM topology is validated on its own, and a failure is only remembered so
            // the remaining parts are still checked.
            missingReferenceAsError |= this.MappingValidator.ValidateChildrenTopology(partMapping as TopologyMapping, Environment.MissingMappingAsError);
          }
          LogHelper.WriteInfo("  part: {0,-7}; {1}; {2}", 333, item.Id, item.ArticleNumber, item.Description);
          resultList.Add(partMapping);
        }
        else if (!ignoreUnknownMapping && !this.MappingReader.CanIgnore(item.Id))
        {
          var part = string.Format("{0,-7}, \"{1}\"", item.Id, item.Description);
          if (Environment.MissingMappingAsError)
          {
            missingMappingAsError = true;
            LogHelper.WriteError("The BSI part {0} in not defined! Please specify a mapping or ignore entry.", 321, part);
          }
          else
          {
            LogHelper.WriteWarning("The BSI part {0} in not defined! Please specify a mapping or ignore entry.", 321, part);
          }
        }
      }

      if (missingMappingAsError || missingReferenceAsError)
      {
        throw MessageHelper.CreateException(ExceptionSource.User, ProjectGeneratorErrorCode.MappingNotFoundOneOrMore);
      }

      // Runs only after all parts resolved, on this call's list alone, not on mappings added by
      // other calls.
      this.MappingValidator.CheckMultipleChildReferences(resultList);

      return resultList;
    }

    private IEnumerable<Mapping> GetForcedMappings(IEnumerable<Mapping> mappings)
    {
      var mappingList = this.GetForcedMappingsRecursive(mappings);
      if (mappingList.Any())
      {
        LogHelper.WriteInfo("List of forced parts from cabinet partlist:", 344);
        mappingList.ForEach(m => LogHelper.WriteInfo("  forced part: {0,-7}; {1}", 333, m?.Id, m?.Description));
      }
      else
      {
        LogHelper.WriteInfo(" No additional forced parts available.", 345);
      }

      return mappingList;
    }

    private IList<Mapping> GetForcedMappingsRecursive(IEnumerable<Mapping> mappings)
    {
      // Forced mappings may force further mappings; recursion follows them until a level forces
      // nothing. A cycle of forced ids would recurse without end, and forced ids for which
      // CreateMapping returns no mapping are skipped.
      var forcedMappings = mappings.Where(m => m != null && m.ForceMappings != null)
          .SelectMany(em => em.ForceMappings)
          .Select(fm => this.MappingReader.CreateMapping(fm.Id, fm.Description))
          .Where(m => m != null)
          .ToList();
      var result = new List<Mapping>(forcedMappings);
      if (forcedMappings.Any())
      {
        result.AddRange(this.GetForcedMappingsRecursive(forcedMappings));
      }

      return result;
    }

    /// <summary>
    /// Writes a fixed-width banner. The cabinet line appears whenever the cabinet number is not
    /// null, even when it is empty, and the machine line appears only when the ATD file names a
    /// machine.
    /// </summary>
    private void WriteProductHeader(BsiParameter bsiParameter, AtdParameter atdParameter)
    {
      LogHelper.WriteInfo("*********************************************************************************************", 0);
      LogHelper.WriteInfo("* Product:  {0,-28}  Type: {1,-8} BCode: {2,-27} *", 0, bsiParameter.Header.Product, bsiParameter.Header.CabinetType, Environment.GetParameter("Barcode"));
      LogHelper.WriteInfo("* Controller:  {0,-28}  M-No: {1,-18} S-No: {2,-18} *", 0, atdParameter.MaterialDescriptionController, atdParameter.MaterialNumberController, atdParameter.SerialNumberCabinet);
      if (atdParameter.MaterialNumberCabinet != null)
      {
        LogHelper.WriteInfo("* Cabinet:  {0,-28}  M-No: {1,-18} *", 0, atdParameter.MaterialDescriptionCabinet, atdParameter.MaterialNumberCabinet);
      }

      if (!string.IsNullOrEmpty(atdParameter.TrafoName))
      {
        LogHelper.WriteInfo("* Machine:  {0,-28}  M-No: {1,-18} S-No: {2,-18} *", 0, atdParameter.TrafoName, atdParameter.MaterialNumberRobot, atdParameter.SerialNumberRobot);
      }

      LogHelper.WriteInfo("* Customer: {0,-28}  No  : {1,-18}                          *", 0, atdParameter.CustomerName, atdParameter.CustomerNumber);
      LogHelper.WriteInfo("* Delivery Address: {0,-21} Country: {1,-9}                                *", 0, atdParameter.DeliveryAddressCity, atdParameter.DeliveryAddressCountry);
      LogHelper.WriteInfo("*********************************************************************************************", 0);
    }
  }
}
