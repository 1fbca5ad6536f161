// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client.Models
{
    using System.Collections.Generic;

    public class Folder : Item
    {
        public List<Item> Children { get; set; } = new List<Item>();
    }
}
