/*
 * Chooses between two catalog storage formats, object store or proto.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    public enum MachineCatalogFormat
    {
        ObjectStoreFormat,
        ProtoFormat,
    }
}
