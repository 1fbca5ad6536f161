/*
 * Contract for a bounded history of search texts: count, adjustable maximum, current values, last
 * text, and adding or deleting one text.
 */
namespace BelneVel.CoreUtil.Cache
{
    using System.Collections.Generic;

    public interface ISearchTextCache
    {
        int CacheCount { get; }

        int CacheMaximum { get; set; }

        IEnumerable<string> CurrentValues { get; }

        string LastSearchText { get; }

        void Add(string searchedIpAddress);

        void Delete(string searchedIpAddress);
    }
}
