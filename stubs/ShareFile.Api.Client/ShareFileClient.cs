// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client
{
    /// <summary>A client of a ShareFile account; no ShareFile service is reachable here, so every call on its shares fails.</summary>
    public class ShareFileClient : IShareFileClient
    {
        public ShareFileClient(string baseUri)
        {
            this.BaseUri = baseUri;
            this.Shares = new SharesEntity();
        }

        public string BaseUri { get; }

        public ISharesEntity Shares { get; }
    }
}
