// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client.Models
{
    public class Share
    {
    }
}
