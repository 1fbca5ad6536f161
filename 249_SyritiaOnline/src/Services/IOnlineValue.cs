/*
 * Read-only value of one item, together with its id and client handle.
 */
namespace Syritia.Online.Services
{
    public interface IOnlineValue
    {
        string ItemId { get; }

        object ClientHandle { get; }

        object Value { get; }
    }
}
