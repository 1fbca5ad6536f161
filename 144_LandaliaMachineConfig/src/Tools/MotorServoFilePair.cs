/*
 * Joins a motor file and a servo file, checks that they agree on their shared fields, and turns
 * them into one MotorVariant message. Check compares Id ignoring case, then Current, Version,
 * Voltage, ServoType and SpecialVariant in that order. It throws InvalidOperationException at the
 * first difference, naming both files. ToMotorVariant runs Check before building anything, so a
 * mismatched pair yields an exception instead of a variant.
 */
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Model;
using Google.Protobuf;

namespace Landalia.MachineConfig.Tools
{
    public class MotorServoFilePair
    {
        public MotorServoFilePair(MotorFile motor, ServoFile servo)
        {
            Motor = motor;
            Servo = servo;
        }

        public MotorFile Motor { get; }

        public ServoFile Servo { get; }

        public void Check()
        {
            var motor = Motor;
            var servo = Servo;

            // Only the Id comparison ignores case, so "M1" and "m1" pass. Every later field uses
            // != and must match exactly.
            if (!string.Equals(motor.Id, servo.Id, System.StringComparison.InvariantCultureIgnoreCase))
            {
                throw new System.InvalidOperationException("Id missmatch for motor/servo pair " + motor.Name + "/" + servo.Name);
            }
            if (motor.Current != servo.Current)
            {
                throw new System.InvalidOperationException("Current missmatch for motor/servo pair " + motor.Name + "/" + servo.Name);
            }
            if (motor.Version != servo.Version)
            {
                throw new System.InvalidOperationException("Version missmatch for motor/servo pair " + motor.Name + "/" + servo.Name);
            }
            if (motor.Voltage != servo.Voltage)
            {
                throw new System.InvalidOperationException("Voltage missmatch for motor/servo pair " + motor.Name + "/" + servo.Name);
            }
            if (motor.ServoType != servo.ServoType)
            {
                throw new System.InvalidOperationException("ServoType missmatch for motor/servo pair " + motor.Name + "/" + servo.Name);
            }
            if (motor.SpecialVariant != servo.SpecialVariant)
            {
                throw new System.InvalidOperationException("SpecialVariant missmatch for motor/servo pair " + motor.Name + "/" + servo.Name);
            }
        }

        /// <summary>
        /// Scalar fields are read from Motor only. That is sound where Check made them equal to
        /// Servo's values, but MotorId keeps the motor's own casing. RatioMotorEncoder and MaxSpeed
        /// come from the motor alone, and both files' raw data are copied into protobuf
        /// ByteStrings.
        /// </summary>
        public MotorVariant ToMotorVariant()
        {
            Check();
            return new MotorVariant
            {
                MotorId = Motor.Id,
                MotorDataName = Motor.Name,
                ServoDataName = Servo.Name,
                Voltage = Motor.Voltage,
                SpecialVariant = Motor.SpecialVariant,
                Version = Motor.Version,
                ServoType = Motor.ServoType,
                RatioMotorEncoder = Motor.RatioMotorEncoder,
                MaxSpeed = Motor.MaxSpeed,
                MotorData = ByteString.CopyFrom(Motor.GetData()),
                ServoData = ByteString.CopyFrom(Servo.GetData()),
                Current = Motor.Current,
            };
        }
    }
}
