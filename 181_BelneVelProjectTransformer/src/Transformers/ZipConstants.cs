/*
 * Signature that IsZipFile compares with a file's first four bytes.
 */
namespace BelneVel.ProjectTransformer.Transformers
{
    internal static class ZipConstants
    {
        internal const int LocalFileHeaderSignature = 0x04034b50;
    }
}
