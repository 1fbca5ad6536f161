/*
 * Source and destination formats; only SqlCe sources get a transformer.
 */
namespace BelneVel.ProjectTransformer.Contracts
{
    internal enum ProjectFormat
    {
        SqlCe,
        Zip,
        Flat
    }
}
