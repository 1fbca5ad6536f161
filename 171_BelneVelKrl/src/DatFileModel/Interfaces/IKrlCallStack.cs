/*
 * Named call-stack entry that carries an Snr integer and an IntFlag boolean.
 */
namespace BelneVel.Krl.DatFileModel.Interfaces
{
    public interface IKrlCallStack
    {
        string CallStackName { get; set; }
        int Snr { get; set; }
        bool IntFlag { get; set; }
    }
}
