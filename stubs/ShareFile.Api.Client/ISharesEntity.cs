// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client
{
    using System;
    using System.IO;
    using ShareFile.Api.Client.Models;

    public interface ISharesEntity
    {
        IQuery<Share> Get(Uri url);

        IQuery<ODataFeed<Item>> GetItems(Uri url);

        IQuery<Stream> Download(Uri shareUrl, string itemId, string name, string email, string company, bool redirect);
    }
}
