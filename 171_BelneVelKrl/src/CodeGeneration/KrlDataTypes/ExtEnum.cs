/*
 * Two directions with implicit values Out = 0 and In = 1.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public enum ExtEnum
    { 
         Out,
         In,
    }
}
