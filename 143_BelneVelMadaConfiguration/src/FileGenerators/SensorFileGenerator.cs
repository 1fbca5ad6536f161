/*
 * Creates one NG axis sensor file per call from a position tracker's settings and adds it to the
 * model. GenerateMadaFile builds the full path from the sensor identifier and sets the manifest,
 * version and simulation flag. It fills the encoder data through PositionSensorHelper lookups that
 * take fallback values, then returns the relative path.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.FileGenerators
{
  public class SensorFileGenerator : MadaFileGenerator
  {
    #region Attributes

    private const string absoluteSensorPathPattern = @"Config:\User\Common\";
    private const string relativeSensorPathPattern = @"Mada\NGAxis\{0}.xml";

    #endregion

    #region Constructor

    public SensorFileGenerator(IMadaFileGeneratorFactory madaFileGeneratorFactory, IMadaFileModel madaFileModel,
      IParametersFactory parametersFactory, IEnvironmentContext environmentContext)
      : base(madaFileGeneratorFactory, madaFileModel, parametersFactory, environmentContext)
    {
    }

    #endregion

    #region Public methods

    public virtual string GenerateMadaFile(IControllerComponent positionTracker, string sensorIdentifier)
    {
      if (positionTracker == null)
      {
        throw new ArgumentNullException("positionTracker");
      }

      VersionElement version = GetVersion(null);
      // The full name is the fixed prefix plus the relative part. For identifier S1, the relative
      // name is Mada\NGAxis\S1.xml and the full name is Config:\User\Common\Mada\NGAxis\S1.xml.
      string relativeFileName = string.Format(relativeSensorPathPattern, sensorIdentifier);
      string fullFileName = absoluteSensorPathPattern + relativeFileName;
      NGSensorFile sensorFile = new NGSensorFile(version, fullFileName);
      sensorFile.Manifest = new ExternalFileManifest
        {
          ElementType = "Config",
          ActionParameter = fullFileName,
          AdditionType = ExternalFileAdditionType.First
        };

      sensorFile.KrcVersion = VersionToGenerateFor;
      // Simulation is on only when the setting reads exactly On; a missing setting falls back to
      // Off.
      sensorFile.SensorSimulation = PositionSensorHelper.Getter<string>(positionTracker, "Mada/Krc/SensorSimulation", "Off") == "On";

      GetEncoderData(positionTracker, sensorFile);

      MadaFileModel.AddFile(sensorFile);

      // Returns the relative path, not the full path used in the manifest.
      return relativeFileName;
    }

    #endregion

    #region Private methods

    private void GetEncoderData(IControllerComponent positionTracker, NGSensorFile sensorFile)
    {
      // The last argument of each lookup is its fallback: available true, motor-encoder ratio
      // [4/1] and offset 0.
      sensorFile.EncoderData.Available = PositionSensorHelper.Getter<bool>(positionTracker, "Mada/Krc/EncoderData/Available", true);
      sensorFile.EncoderData.RatioMotorEncoder = PositionSensorHelper.Getter<string>(positionTracker, "Mada/Krc/EncoderData/RatioMotorEncoder", "[4/1]");
      sensorFile.EncoderData.Offset = PositionSensorHelper.Getter<double>(positionTracker, "Mada/Krc/EncoderData/Offset", 0);

      bool isLinear = PositionSensorHelper.Getter<bool>(positionTracker, "Mada/Krc/EncoderData/IsLinear", false);
      // IsLinear is assigned only when true, so a false setting leaves the sensor file's own value
      // in place.
      if (isLinear)
      {
        sensorFile.EncoderData.IsLinear = isLinear;
      }
    }

    #endregion
  }
}
