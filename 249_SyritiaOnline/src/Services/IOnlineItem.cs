/*
 * An item known by its id and client handle, which its holder can delete.
 */
namespace Syritia.Online.Services
{
    public interface IOnlineItem
    {
        string ItemId { get; }

        object ClientHandle { get; }

        void Delete();
    }
}
