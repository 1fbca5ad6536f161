/*
 * A cache that stores nothing: Contains reports false, Add discards the stream, and Open throws
 * FileNotFoundException for any key.
 */
namespace Landalia.Projector.Service.Caching
{
    using System.IO;

    public class DisabledProjectorCache : IProjectorCache
    {
        public bool Contains(string cacheKey)
        {
            return false;
        }

        public Stream Open(string cacheKey)
        {
            throw new FileNotFoundException($"Cached file with key {cacheKey} not found.");
        }

        public void Add(string cacheKey, Stream file)
        {
        }
    }
}
