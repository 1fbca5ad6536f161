/*
 * KRL real variable over double, carrying a separate Negative flag.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlReal : IKrlBaseTypeVariable<double>
    {
        bool Negative { get; set; }
    }
}
