/*
 * Choices for providing packages: Automatic, Upload, FileServer or None.
 */
namespace BelneVel.Update.ClientUtils
{
    public enum PackageProvisionMethod
    {
        Automatic,
        Upload,
        FileServer,
        None
    }
}
