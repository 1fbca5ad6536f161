namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    /// <summary>
    /// When a zip file is written with Zip64 records.
    /// </summary>
    public enum Zip64Option
    {
        Never = 0,
        AsNecessary = 1,
        Always = 2
    }
}
