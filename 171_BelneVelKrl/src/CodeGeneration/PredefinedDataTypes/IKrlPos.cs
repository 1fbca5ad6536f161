/*
 * Frame extended with the integer S and T values of a KRL position.
 */
namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public interface IKrlPos: IKrlFrame
    {
        int S { get; set; }

        int T { get; set; }
    }
}
