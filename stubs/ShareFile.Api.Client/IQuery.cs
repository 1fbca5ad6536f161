// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client
{
    public interface IQuery<T>
    {
        IQuery<T> Expand(string expandProperty);

        T Execute();
    }
}
