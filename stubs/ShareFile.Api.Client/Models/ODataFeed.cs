// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client.Models
{
    using System.Collections.Generic;

    public class ODataFeed<T>
    {
        public IEnumerable<T> Feed { get; set; } = new List<T>();
    }
}
