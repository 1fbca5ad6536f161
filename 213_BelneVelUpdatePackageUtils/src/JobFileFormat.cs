/*
 * Names the two formats, JSON and XML, available for job files.
 */
namespace BelneVel.Update.PackageUtils
{
    public enum JobFileFormat
    {
        Json,
        Xml
    }
}
