// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client
{
    using System;
    using System.IO;
    using System.Net;
    using ShareFile.Api.Client.Models;

    /// <summary>The shares of the account: no ShareFile service is reachable here, so every query fails when executed.</summary>
    internal class SharesEntity : ISharesEntity
    {
        public IQuery<Share> Get(Uri url) => Unreachable<Share>(url);

        public IQuery<ODataFeed<Item>> GetItems(Uri url) => Unreachable<ODataFeed<Item>>(url);

        public IQuery<Stream> Download(Uri shareUrl, string itemId, string name, string email, string company, bool redirect)
            => Unreachable<Stream>(shareUrl);

        private static IQuery<T> Unreachable<T>(Uri url)
            => new Query<T>(() => throw new WebException("The ShareFile service of " + url + " cannot be reached.", WebExceptionStatus.ConnectFailure));
    }
}
