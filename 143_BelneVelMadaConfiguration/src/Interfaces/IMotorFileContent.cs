/*
 * Declares the parsed content of one motor file: a MotorId plus one element per section (brake,
 * encoder, intermediate circuit voltage, KT characteristic, motor data, accelerate and decelerate
 * speed-current, speed-torque). Only BrakeData is typed as an interface.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IMotorFileContent
    {
        Parsing.IMotorBrakeDataElement BrakeData { get; }
        Parsing.MotorEncoderDataElement EncoderData { get; }
        Parsing.MotorIntermediateCircuitVoltageElement IntermediateCircuitVoltage { get; }
        Parsing.MotorKTCharacteristicElement KTCharacteristic { get; }
        Parsing.MotorMotorDataElement MotorData { get; }
        string MotorId { get; }
        Parsing.MotorSpeedCurrentDataAccelerateElement SpeedCurrentDataAccelerate { get; }
        Parsing.MotorSpeedCurrentDataDecelerateElement SpeedCurrentDataDecelerate { get; }
        Parsing.MotorSpeedTorqueDataElement SpeedTorqueData { get; }
    }
}
