/*
 * How columns are split: by a separator or by fixed width.
 */
namespace BelneVel.UpdateManager.FileImporter.Model
{
    public enum SeparationMode
    {
        Separated,
        FixedWidth
    }
}
