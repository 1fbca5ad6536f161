/*
 * Transfers sensor settings parsed from machine-data files into the parameter set of the Sensor
 * property. ImportMada asks the parameters factory for ISensorParameters of the sensor, then
 * checks the context for three keys in turn: an internal motor file, an external machine sensor
 * file and an external axis file. Each key that is present must map to a non-null file, otherwise
 * InvalidOperationException is thrown, and its block writes type, encoder offset, motor-encoder
 * ratio, simulation flag and maximum speed lag. The blocks are not exclusive, so when several keys
 * are present the later block overwrites the earlier values.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parsing;
using System;
using System.Globalization;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// Atomizer for the sensors of the robot
    /// </summary>
    public class SensorAtomizer : MadaAtomizer
    {
        private const string SensorTypeLinear = "Translator";
        /// <summary>
        /// Only this constant is compared against the sensor type read from the axis file; any
        /// other string yields a linear sensor.
        /// </summary>
        private const string SensorTypeRotational = "Rotator";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorAtomizer"/> class.
        /// </summary>
        /// <param name="environmentContext">The environment context.</param>
        /// <param name="atomizerFactory">The atomizer factory.</param>
        /// <param name="madaFileLoader">The mada file loader.</param>
        /// <param name="parametersFactory">The parameters factory.</param>
        public SensorAtomizer(IEnvironmentContext environmentContext, IMadaAtomizerFactory atomizerFactory, IMadaFileLoader madaFileLoader, IParametersFactory parametersFactory)
            : base(environmentContext, atomizerFactory, madaFileLoader, parametersFactory)
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets the sensor which is in the machine.
        /// </summary>
        public ISensor Sensor { get; set; }

        /// <summary>
        /// Import the mada for the sensor
        /// </summary>
        /// <param name="contextInfo">The context info</param>
        public override void ImportMada(ContextInfo contextInfo)
        {
            // The parameter lookup and its null check run before any key is inspected, so a sensor
            // without ISensorParameters fails with ArgumentException even if the context holds
            // none of the keys.
            ISensorParameters sensorParameters = this.ParametersFactory.GetParameters<ISensorParameters>(this.Sensor, MadaAtomizer.EnvironmentContext);

            if (sensorParameters == null)
            {
                throw new ArgumentException("The atomizer expects parameters of type ISensorParameters!");
            }

            if (contextInfo.Contains("SensorInternal"))
            {
                MotorFile internalMotor = contextInfo.Get<MotorFile>("SensorInternal");
                if (internalMotor == null)
                {
                    throw new InvalidOperationException("The sensor atomizer expects a MotorFile but is null!");
                }

                // An internal motor sensor is always rotational and never simulated, and its speed
                // lag is zero; offset and ratio come from the motor file's encoder data.
                sensorParameters.Type.SetValue(MadaAtomizer.EnvironmentContext, SensorType.Rotator);
                sensorParameters.EncoderOffset.SetValue(MadaAtomizer.EnvironmentContext, internalMotor.EncoderData.Offset);
                sensorParameters.RatioMotorEncoder.SetValue(MadaAtomizer.EnvironmentContext, internalMotor.EncoderData.RatioMotorEncoder);
                sensorParameters.Simulation.SetValue(MadaAtomizer.EnvironmentContext, false);
                sensorParameters.MaxSpeedLag.SetValue(MadaAtomizer.EnvironmentContext, 0.0);
            }

            if (contextInfo.Contains("SensorExternalMachine"))
            {
                NGSensorFile ngExternalSensorMachine = contextInfo.Get<NGSensorFile>("SensorExternalMachine");
                if (ngExternalSensorMachine == null)
                {
                    throw new InvalidOperationException("The sensor atomizer expects a NGSensorFile but is null!");
                }

                sensorParameters.Type.SetValue(MadaAtomizer.EnvironmentContext, SensorType.Rotator);
                sensorParameters.EncoderOffset.SetValue(MadaAtomizer.EnvironmentContext, ngExternalSensorMachine.EncoderData.Offset);
                sensorParameters.RatioMotorEncoder.SetValue(MadaAtomizer.EnvironmentContext, ngExternalSensorMachine.EncoderData.RatioMotorEncoder);
                // Unlike the other two cases, the simulation flag here is taken from the file
                // instead of being forced to false.
                sensorParameters.Simulation.SetValue(MadaAtomizer.EnvironmentContext, ngExternalSensorMachine.SensorSimulation);
                sensorParameters.MaxSpeedLag.SetValue(MadaAtomizer.EnvironmentContext, 0.0);
            }

            if (contextInfo.Contains("SensorExternal"))
            {
                AxisFile axisFile = contextInfo.Get<AxisFile>("SensorExternal");
                if (axisFile == null)
                {
                    throw new InvalidOperationException("The sensor atomizer expects a AxisFile but is null!");
                }

                // Only the first tool motor of the axis file is read. The comparison is ordinal
                // and case-sensitive: "Rotator" gives SensorType.Rotator, while "rotator",
                // "Translator" or any other value gives SensorType.Translator.
                sensorParameters.Type.SetValue(MadaAtomizer.EnvironmentContext, axisFile.ToolMotors[0].ExternalSensor.Type == SensorTypeRotational ? SensorType.Rotator : SensorType.Translator);
                sensorParameters.EncoderOffset.SetValue(MadaAtomizer.EnvironmentContext, 0.0);
                // The pole pair number becomes a ratio text over one, formatted with invariant
                // culture, so a value of 4 yields "[4/1]".
                sensorParameters.RatioMotorEncoder.SetValue(MadaAtomizer.EnvironmentContext, string.Format(CultureInfo.InvariantCulture, "[{0}/1]", axisFile.ToolMotors[0].ExternalSensor.PosEncPolePairNumber));
                sensorParameters.Simulation.SetValue(MadaAtomizer.EnvironmentContext, false);
                sensorParameters.MaxSpeedLag.SetValue(MadaAtomizer.EnvironmentContext, axisFile.ToolMotors[0].ExternalSensor.MaxSpeedLag);
                // GearRatio is written only in this case; the internal and machine-sensor cases
                // leave it at whatever value it already has.
                sensorParameters.GearRatio.SetValue(MadaAtomizer.EnvironmentContext, axisFile.ToolMotors[0].ExternalSensor.GearRatio);
            }
        }
    }
}
