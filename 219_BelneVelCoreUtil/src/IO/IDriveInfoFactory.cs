/*
 * Builds an IDriveInfo for a drive path; TryCreate reports failure through its return value.
 */
namespace BelneVel.CoreUtil.IO
{
    public interface IDriveInfoFactory
    {
        IDriveInfo Create(string drivePath);

        bool TryCreate(string drivePath, out IDriveInfo driveInfo);
    }
}
