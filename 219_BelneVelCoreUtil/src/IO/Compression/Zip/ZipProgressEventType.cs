/*
 * Stages of zip saving, reading and extraction that progress reports name.
 */
namespace BelneVel.CoreUtil.IO.Compression.Zip
{
    public enum ZipProgressEventType
    {
        Saving_AfterWriteEntry,
        Reading_BeforeReadEntry,
        Extracting_BeforeExtractEntry
    }
}
