/*
 * Exposes a read-only key and value for a connectable signal.
 */
namespace LanviTix.FieldBus.Interfaces
{
    public interface IConnectableSignalWrapper
    {
        string Key { get;  }
        string Value { get; }
    }
}
