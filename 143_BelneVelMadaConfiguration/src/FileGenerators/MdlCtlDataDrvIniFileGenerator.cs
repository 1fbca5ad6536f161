
/*
 * Adds the robot's MdlCtlDataDrv.ini to the model when its kinematic parameters hold a
 * MdlCtlDataDrvIni value. GenerateMadaFile takes the device controller's first robot and returns
 * early when the parameter is absent. It then passes the content through an in-memory stream with
 * an IniFileWriter. Whatever text the stream holds afterwards is added as an untouched ini file at
 * a fixed Config path.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.IniParser;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

using System.IO;
using System.Linq;
using System.Text;

namespace BelneVel.MadaConfiguration.FileGenerators
{
  /// <summary>
  /// Represents the generator of a MdlCtlDataDrv.ini file.
  /// </summary>
  public class MdlCtlDataDrvIniFileGenerator : MadaFileGenerator
  {
    public MdlCtlDataDrvIniFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileFileModel, IParametersFactory parametersFactory, IEnvironmentContext environmentContext)
      : base(madaFileGeneratorFactory, madaFileFileModel, parametersFactory, environmentContext)
    {
    }

    /// <summary>
    /// Generates the MdlCtlDataDrv.ini file.
    /// </summary>
    public void GenerateMadaFile()
    {
      IKinematicMachine kinematicMachine = MadaServices.GetRobotsFromDeviceController(DeviceController).FirstOrDefault();
      IKinematicMachineParametersKrc parameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, EnvironmentContext);

      // When the parameter is absent, no file is added.
      if (!parameters.MdlCtlDataDrvIni.Exists)
      {
        return;
      }

      string content = parameters.MdlCtlDataDrvIni.Value;

      // The stream starts as the ASCII bytes of the stored content, so any non-ASCII character is
      // encoded as a question mark.
      using (var iniStream = new MemoryStream(Encoding.ASCII.GetBytes(content)))
      {
        using (IniFileWriter iniFileWriter = new IniFileWriter(iniStream))
        {
          new IniFile().Save(iniFileWriter);

          iniFileWriter.Flush();

          // Rewinds after the flush so that ReadToEnd reads the whole stream from the start.
          iniStream.Position = 0;

          StreamReader streamReader = new StreamReader(iniStream);
          string iniFileContent = streamReader.ReadToEnd();
          // An empty result adds no file to the model.
          if (!string.IsNullOrEmpty(iniFileContent))
          {
            UntouchedMadaFile madaFile = new UntouchedMadaFile(iniFileContent, FileType.Ini);

            madaFile.Manifest = new ExternalFileManifest
            {
              ElementType = "Config",
              ActionParameter = @"Config:\User\Common\Mada\MotionDrivers\MdlCtlDataDrv.ini",
              AdditionType = ExternalFileAdditionType.First
            };

            this.MadaFileModel.AddFile(madaFile);
          }
        }
      }
    }
  }
}
