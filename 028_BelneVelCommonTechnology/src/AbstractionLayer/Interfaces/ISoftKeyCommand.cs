/*
 * A softkey command with a key, a name and an enabled flag, executed with an argument array.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.Interfaces
{
    public interface ISoftKeyCommand
    {
        string CommandKey { get; }
        string CommandName { get; }
        bool IsEnabled { get; }
        void Execute(object[] args);
    }
}
