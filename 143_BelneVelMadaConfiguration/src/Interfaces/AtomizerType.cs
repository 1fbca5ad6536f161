/*
 * Five atomizer kinds with explicit values: machine, node, drive, motor, servo.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public enum AtomizerType
    {
        Machine = 0,
        Node = 1,
        Drive = 2,
        Motor = 3,
        Servo = 4
    }
}
