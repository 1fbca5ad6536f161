// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client.Models
{
    public class Item
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public long? FileSizeBytes { get; set; }
    }
}
