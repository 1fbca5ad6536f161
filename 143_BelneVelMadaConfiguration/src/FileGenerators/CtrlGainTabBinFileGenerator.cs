/*
 * Adds the robot's CtrlGainTab.bin binary to the model when its control parameter, after
 * correction, is model based. GenerateFile takes the device controller's first robot, reads its
 * kinematic parameters and lets a ControllerTypeCorrector adjust the control parameter. In the
 * model-based case it looks for the file first in the robot's external files repository, then in
 * the controller's. A copy found only on the controller is left there and nothing is added, while
 * a file found in neither place throws. Standard control adds nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
  public class CtrlGainTabBinFileGenerator : MadaFileGenerator
  {    
    private readonly IObjectStore objectStore;
    
    public CtrlGainTabBinFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext, IObjectStore objectStore)
      : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
    {
      this.objectStore = objectStore;
    }

    /// <summary>
    /// Generates the file.
    /// </summary>
    public void GenerateFile()
    {
      IEnumerable<IKinematicMachine> robots = MadaServices.GetRobotsFromDeviceController(DeviceController);
      IKinematicMachine kinematicMachine = robots.FirstOrDefault();

      // Uses a new WorkVisualEnvironmentContext built from the device controller rather than the
      // inherited EnvironmentContext.
      IKinematicMachineParametersKrc kinematicMachineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, new ViewModel.WorkVisualEnvironmentContext(DeviceController));

      ControllerTypeCorrector corrector = new ControllerTypeCorrector();
      ControlParameterEnumKrc controlParameter = kinematicMachineParameters.ControlParameter.Value;

      // The corrector may change the control parameter through ref before the switch reads it.
      corrector.Correct(kinematicMachine, ref controlParameter);

      switch (controlParameter)
      {
        case ControlParameterEnumKrc.STANDARD: 
          break;
        case ControlParameterEnumKrc.MODEL:
          FilePathProvider pathProvider = new FilePathProvider();
          string madaIdentifier = pathProvider.GetPath(BelneVel.MadaConfiguration.Interfaces.ConfigFiles.CtrlGainTabBin);
          // Removes the colon after Config to turn the mada identifier into a repository path, so
          // Config:\A\B becomes Config\A\B. The identifier with the colon stays the manifest's
          // action parameter.
          string repositoryFilePath = Regex.Replace(madaIdentifier, "Config:", "Config");
          Syritia.Archive.IArchiveFolder repository = ExternalFilesUtilities.GetExternalFilesRepository(objectStore, kinematicMachine);
          if (!repository.FileExists(repositoryFilePath))
          {
            // In the fallback, a file already in the controller's repository counts as present, so
            // the method returns without adding a blob. A model-based robot with the file in
            // neither repository is an error.
            repository = ExternalFilesUtilities.GetExternalFilesRepository(objectStore, DeviceController);
            if (repository.FileExists(repositoryFilePath))
            {
              return;
            }
            else
            {
              throw new System.ArgumentException("A robot with model based controller expect a CtrlGainTab.bin file");
            }            
          }

          using (Stream fileStream = repository.GetFile(repositoryFilePath).OpenRead())
          {
            BlobFile blobFile = new BlobFile(fileStream);

            // Addition type First, with the colon form of the identifier as the target path on the
            // controller.
            blobFile.Manifest = new ExternalFileManifest
            {
              ElementType = "Config",
              ActionParameter = madaIdentifier,
              AdditionType = ExternalFileAdditionType.First
            };

            this.MadaFileModel.AddFile(blobFile);
          }

          break;
        default:
          // Any control parameter value other than STANDARD or MODEL is rejected.
          throw new System.ArgumentOutOfRangeException();
      }
    }
  }
}
