
/*
 * Builds the per-axis Ctrl_addfunc.xml model file, which lists additional controller parameter
 * files, and reuses the controller's existing copy when there is one. GenerateMadaFile loads or
 * creates the file, prunes stale entries, then re-adds one entry for each additional function file
 * in the drive parameters. For robots it also syncs the model-based controller entries and the
 * vector move entry. Custom function content is written as separate user files into the shared
 * MadaFileModel. CleanAdditionalCtrlFiles reads that same model, so entries whose files are
 * already in the model survive pruning. The finished file is added to the model last, and its
 * relative path is returned.
 */
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.MadaConfiguration.Exceptions;

using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.FileGenerators
{
  /// <summary>
  /// Represents the generator of a Ctrl_addfunc.xml file.
  /// </summary>
  public class CtrlAdditionalFunctionFileGenerator : MadaFileGenerator
  {
    private readonly IControllerTypeCorrector controllerTypeCorrector;
    /// <summary>
    /// Reads files already on the controller, both to load an existing Ctrl_addfunc.xml and to
    /// decide which stale entries may be dropped.
    /// </summary>
    private readonly IExternalFileProvider externalFileProvider;

    public CtrlAdditionalFunctionFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, 
      IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, 
      IExternalFileProvider externalFileProvider, IControllerTypeCorrector corrector = null )
      : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
    {
      this.externalFileProvider = externalFileProvider;

      // A null corrector falls back to a new ControllerTypeCorrector, so controllerTypeCorrector
      // is never null after construction.
      if (corrector != null)
      {
        this.controllerTypeCorrector = corrector;
      }
      else
      {
        this.controllerTypeCorrector = new ControllerTypeCorrector();
      }
    }

    /// <summary>
    /// Generates the Ctrl_addfunc.xml file based on the specified axis.
    /// Accepts a <paramref name="drive"/> instead of an IKinematicMachine since its correct axis count is important for determining the
    /// correct *MDL*XML control parameter files. (Ctrl_MDL_A123/A1/A23456)
    /// </summary>
    /// <param name="drive">The drive configuration representing the axis.</param>
    /// <param name="axisIdentifier">The axis identifier.</param>        
    /// <returns>Mada file entry path</returns>
    public string GenerateMadaFile(IDrive drive, string axisIdentifier)
    {
      NGCtrlAdditionalFunctionsFile ctrlAdditionalFunctionsFile = GetOrCreateAdditionalFunctionsFile(axisIdentifier);

      // Runs for every drive and prunes stale entries before re-adding the drive's own entries.
      // Because it runs before the robot-only steps, the entries those steps add are not subject
      // to this pruning.
      RefreshForcedFunctionFiles(drive, axisIdentifier, ctrlAdditionalFunctionsFile);
      IKinematicMachine kinematicMachine = drive.GetMachine();
      // Model-based and vector move entries are managed only for robot kinematics; for other
      // machines they stay as loaded.
      if (MadaServices.GetKinematicMachineServices(kinematicMachine).IsRobot())
      {
        RefreshModelBasedControllerFunctionFiles(kinematicMachine, drive, ctrlAdditionalFunctionsFile);
        RefreshVectorMoveFunctionFile(kinematicMachine, ctrlAdditionalFunctionsFile);
      }

      // The file joins the shared model only after all entries are settled, carrying the manifest
      // set in GetOrCreateAdditionalFunctionsFile.
      MadaFileModel.AddFile(ctrlAdditionalFunctionsFile);

      FilePathProvider pathProvider = new FilePathProvider();

      return pathProvider.GetRelativeAddFuncFilePath(axisIdentifier);
    }

    /// <summary>
    /// Gets the name of the ctrl file, depending on the axis (1 or>1).
    /// </summary>
    /// <param name="theDrive">The drive.</param>
    /// <returns>The file name for (Ctrl_MDL_A1.xml/Ctrl_MDL_A23456.xml)</returns>
    private static string GetCorrespondingFileName(IDrive theDrive)
    {
      // Maps the drive's robot-scope index to a model-based parameter file. Index 1 gives
      // Ctrl_MDL_A1.xml, any other index up to 6 gives Ctrl_MDL_A23456.xml, and 7 or more throws;
      // for example, index 3 yields Ctrl_MDL_A23456.xml.
      int drivePosition = theDrive.GetNode().GetIndex(IndexScope.Robot, 1);
      if (drivePosition == 1)
        return "Ctrl_MDL_A1.xml";

      if (drivePosition <= 6)
        return "Ctrl_MDL_A23456.xml";

      throw new ArgumentException("Invalid number of robot axis !");
    }

    private static XElement GetAdditionalFileEntry(string fileName, bool isActive)
    {
      // XAttribute writes the bool as lowercase true or false.
      return new XElement("AdditionalCtrlFile",
        new XAttribute("FileName", fileName),
        new XAttribute("isActive", isActive));
    }

    /// <summary>
    /// Returns Ctrl_addfunc.xml file object from file system or creates new one if it doesn't exist.
    /// </summary>
    /// <param name="axisIdentifier">The axis identifier.</param>
    private NGCtrlAdditionalFunctionsFile GetOrCreateAdditionalFunctionsFile(string axisIdentifier)
    {
      FilePathProvider pathProvider = new FilePathProvider();
      string addFuncFilePath = pathProvider.GetAdditionalFunctionFilePath(axisIdentifier);
      NGCtrlAdditionalFunctionsFile additionalFunctionsMadaFile;
      // The same version is used whether the file is parsed from the controller or created new.
      VersionElement version = GetVersion(null);

      // An existing controller file is parsed, so the entries it already holds are kept and
      // updated rather than replaced.
      if (externalFileProvider.FileExists(DeviceController, addFuncFilePath))
      {
        string fileContent = externalFileProvider.GetFileContent(DeviceController, addFuncFilePath);

        try
        {
          additionalFunctionsMadaFile = new NGCtrlAdditionalFunctionsFile(fileContent, version);
        }
        catch (Exception)
        {
          // Any parse failure is replaced by a MadaConfigException that names the file and the
          // controller; the original exception is not passed on.
          string fileName = Path.GetFileName(addFuncFilePath);
          string message = string.Format("Error while reading file '{0}' of controller {1}", fileName, DeviceController);
          throw new MadaConfigException(ExceptionSource.ExternalSystem, message, "InvalidFileDetected", new object[] { fileName, DeviceController });
        }
      }
      else
      {
        // There is no file on the controller, so an empty one is started at the same path.
        additionalFunctionsMadaFile = new NGCtrlAdditionalFunctionsFile(version, addFuncFilePath);
      }

      // Set in both branches, with addition type Third and the full controller path as action
      // parameter. User parameter files generated by this class use First instead, which
      // CleanAdditionalCtrlFiles checks on external files.
      additionalFunctionsMadaFile.Manifest = new ExternalFileManifest
        {
          ElementType = "Config",
          ActionParameter = addFuncFilePath,
          AdditionType = ExternalFileAdditionType.Third
        };

      return additionalFunctionsMadaFile;
    }

    private void RefreshForcedFunctionFiles(IDrive drive, string axisIdentifier, NGCtrlAdditionalFunctionsFile ctrlAdditionalFunctionsFile)
    {
      FilePathProvider pathProvider = new FilePathProvider();

      // The drive parameters supply the list of additional function files, and each one is ensured
      // as an entry below.
      IDriveParametersKrc driveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);

      AdditionalCtrlFiles fileEntries = ctrlAdditionalFunctionsFile.AdditionalCtrlFiles;
      // Stale entries are removed before the loop, so the loop then re-adds or re-activates every
      // entry the drive still needs.
      CleanAdditionalCtrlFiles(fileEntries);

      foreach (IAdditionalFunctionFile addFunctionFile in driveParameters.AdditionalFunctionFiles)
      {
        if (addFunctionFile.Content.Exists && !string.IsNullOrEmpty(addFunctionFile.Content.Value))
        {
          // The entry stores the relative path, while the user file is written at the full path
          // derived from that same relative path, keeping entry and file paired.
          var relativeParameterFilePath = pathProvider.GetRelativeFunctionParameterFilePath(addFunctionFile.Name.Value, axisIdentifier);
          EnsureFunctionParameterFileEntry(fileEntries, relativeParameterFilePath, addFunctionFile.IsActive.Value);
          // Only functions with non-empty content produce a user file; the else branch adds an
          // entry alone.
          EnsureFunctionParameterFile(addFunctionFile.Content.Value, pathProvider.GetFunctionParameterFilePath(relativeParameterFilePath));
        }
        else
        {
          //use the default controller function file: relative name = name
          string relativeParameterFilePath = pathProvider.NormalizeRelativePath(addFunctionFile.Name.Value);
          EnsureFunctionParameterFileEntry(fileEntries, relativeParameterFilePath, addFunctionFile.IsActive.Value);
        }
      }
    }

    /// <summary>
    /// Sets all the mada files referenced by the additionalCtrlFiles which are not in use to remove in the external files repository
    /// and removes their entries from the additionalCtrlFiles
    /// </summary>
    private void CleanAdditionalCtrlFiles(AdditionalCtrlFiles additionalCtrlFiles)
    {
      // Walks backwards so that removing the current entry does not shift entries not yet visited.
      for (int i = additionalCtrlFiles.AdditionalCtrlFile.Count - 1; i >= 0; i--)
      {
        AdditionalCtrlFile ctrlFile = additionalCtrlFiles.AdditionalCtrlFile[i];
        // An entry is kept when any model file's action parameter ends with its file name,
        // compared case-insensitively; only otherwise does the external file decide.
        if (!this.MadaFileModel.MadaFiles.Any(f => f.Manifest.ActionParameter.EndsWith(ctrlFile.FileName, StringComparison.InvariantCultureIgnoreCase)))
        {
          var file = externalFileProvider.GetExternalFile(DeviceController, ctrlFile.FileName);
          // The entry is dropped when no external file is returned, or when that file has addition
          // type First. A controller file of any other addition type keeps its entry.
          if (file == null || file.Manifest.AdditionType == ExternalFileAdditionType.First)
          {
            additionalCtrlFiles.AdditionalCtrlFile.Remove(ctrlFile);
          }
        }
      }
    }

    private void RefreshModelBasedControllerFunctionFiles(IKinematicMachine kinematicMachine, IDrive drive, NGCtrlAdditionalFunctionsFile ctrlAdditionalFunctionsFile)
    {
      IKinematicMachineParametersKrc kinematicMachineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, EnvironmentContext);

      var additionalCtrlFiles = ctrlAdditionalFunctionsFile.AdditionalCtrlFiles.AdditionalCtrlFile;
      // Both lookups compare file names exactly, including case.
      AdditionalCtrlFile rootCtrlFile = additionalCtrlFiles.FirstOrDefault(acf => acf.FileName == "Ctrl_MDL_DAT.xml");

      // Called before the switch, so a drive index above 6 throws even when the machine uses
      // standard control.
      string correspondingFileName = GetCorrespondingFileName(drive);
      AdditionalCtrlFile correspondingCtrlFile = additionalCtrlFiles.FirstOrDefault(acf => acf.FileName == correspondingFileName);

      ControlParameterEnumKrc controlParameter = kinematicMachineParameters.ControlParameter.Value;

      // The corrector may replace the configured value through ref, and the switch then uses the
      // corrected value.
      this.controllerTypeCorrector.Correct(kinematicMachine, ref controlParameter);

      switch (controlParameter)
      {
        case ControlParameterEnumKrc.STANDARD: //Stardard
          //set Ctrl_MDL_DAT isRequired to false
          if (rootCtrlFile != null)
          { 
            // Standard control needs neither model-based file, so any existing entries for them
            // are removed.
            additionalCtrlFiles.Remove(rootCtrlFile);
          }
          //set Ctrl_MDL_XXXXXX isRequired to false
          if (correspondingCtrlFile != null)
          {
            additionalCtrlFiles.Remove(correspondingCtrlFile);
          }

          break;
        case ControlParameterEnumKrc.MODEL: //ModelBased

          //set Ctrl_MDL_DAT isRequired to true
          if (rootCtrlFile == null)
          {
            // Model-based control adds each missing entry as active; an entry that already exists
            // keeps its current isActive value.
            additionalCtrlFiles.Add(new AdditionalCtrlFile(GetAdditionalFileEntry("Ctrl_MDL_DAT.xml", true)));
          }

          //set Ctrl_MDL_XXXXXX isRequired to true
          if (correspondingCtrlFile == null)
          {
            additionalCtrlFiles.Add(new AdditionalCtrlFile(GetAdditionalFileEntry(correspondingFileName, true)));
          }

          break;
        default:
          // Any control parameter value other than STANDARD or MODEL is rejected.
          throw new ArgumentOutOfRangeException();
      }
    }

    private void RefreshVectorMoveFunctionFile(IKinematicMachine kinematicMachine, NGCtrlAdditionalFunctionsFile ctrlAdditionalFunctionsFile)
    {
      IDeviceController controller = kinematicMachine.Controller;
      // Without a controller, the vector move entry is left untouched.
      if (controller == null)
      {
        return;
      }
      // If vector move is required, Ctrl_VMV_std.xml is added or re-activated. Otherwise the entry
      // is removed only when vector move was used before, and it is left as it is when neither
      // holds.
      if (MadaServices.IsVectorMoveRequired(controller))
      {
        this.EnsureFunctionParameterFileEntry(ctrlAdditionalFunctionsFile.AdditionalCtrlFiles, "Ctrl_VMV_std.xml", true);
      }
      else if(MadaServices.WasVectorMoveUsed(controller))
      {
        this.EnsureFunctionParameterFileEntryNotExists(ctrlAdditionalFunctionsFile.AdditionalCtrlFiles, "Ctrl_VMV_std.xml");
      }
    }

    private void EnsureFunctionParameterFileEntry(AdditionalCtrlFiles additionalCtrlFiles, string relativeParameterFilePath, bool isActive)
    {
      // Looks up the entry by path through GetFile. An existing entry only gets its isActive flag
      // updated, so no second entry for the same path is created.
      AdditionalCtrlFile ctrlFile = additionalCtrlFiles.GetFile(relativeParameterFilePath);
      if (ctrlFile != null)
      {
        ctrlFile.IsActive = isActive;
      }
      else
      {
        ctrlFile = new AdditionalCtrlFile(GetAdditionalFileEntry(relativeParameterFilePath, isActive));
        additionalCtrlFiles.AdditionalCtrlFile.Add(ctrlFile);
      }
    }

    private void EnsureFunctionParameterFileEntryNotExists(AdditionalCtrlFiles additionalCtrlFiles, string relativeParameterFilePath)
    {
      // Removes the matching entry if present and does nothing when there is none.
      AdditionalCtrlFile ctrlFile = additionalCtrlFiles.GetFile(relativeParameterFilePath);
      if (ctrlFile != null)
      {
        additionalCtrlFiles.AdditionalCtrlFile.Remove(ctrlFile);
      }
    }

    private void EnsureFunctionParameterFile(string content, string fullPath)
    {
      // Wraps the drive's parameter content as a user file with the current version and addition
      // type First, the type for which CleanAdditionalCtrlFiles drops stale entries.
      NGCtrlUserFile ngCtrlUserFile = new NGCtrlUserFile(content, GetVersion(null));
      ngCtrlUserFile.Manifest = new ExternalFileManifest
      {
        ElementType = "Config",
        ActionParameter = fullPath,
        AdditionType = ExternalFileAdditionType.First
      };
      this.MadaFileModel.AddFile(ngCtrlUserFile);
    }
  }
}
