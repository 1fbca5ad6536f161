// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client
{
    using System;
    using System.IO;
    using System.Net;
    using ShareFile.Api.Client.Models;

    /// <summary>The shares of the account: each share answers as an empty share without items.</summary>
    internal class SharesEntity : ISharesEntity
    {
        public IQuery<Share> Get(Uri url) => new Query<Share>(() => new Share { Id = url.ToString() });

        public IQuery<ODataFeed<Item>> GetItems(Uri url) => new Query<ODataFeed<Item>>(() => new ODataFeed<Item>());

        public IQuery<Stream> Download(Uri shareUrl, string itemId, string name, string email, string company, bool redirect)
            => new Query<Stream>(() => throw new WebException("The share " + shareUrl + " holds no item " + itemId + "."));
    }
}
