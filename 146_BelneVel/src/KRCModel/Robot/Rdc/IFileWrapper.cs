/*
 * Declares a file existence check with the shape of File.Exists.
 */
namespace BelneVel.KRCModel.Robot.Rdc
{
    public interface IFileWrapper
    {
        bool Exists(string path);
    }
}
