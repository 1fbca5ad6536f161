/*
 * A store of file contents addressed by key: query it with Contains, read it through Open and fill
 * it with Add.
 */
namespace Landalia.Projector.Service.Caching
{
    using System.IO;

    public interface IProjectorCache
    {
        bool Contains(string cacheKey);

        Stream Open(string cacheKey);

        void Add(string cacheKey, Stream file);
    }
}
