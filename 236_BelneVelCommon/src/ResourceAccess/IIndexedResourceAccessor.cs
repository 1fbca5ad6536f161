namespace BelneVel.Common.ResourceAccess
{
    /// <summary>
    /// A resource accessor whose strings and objects can also be read by indexer (e.g. from XAML bindings).
    /// </summary>
    public interface IIndexedResourceAccessor : IResourceAccessor
    {
        object GetObject(object requester, string key);

        IndexedAccess<string> Strings { get; }

        IndexedAccess<object> Objects { get; }
    }
}
