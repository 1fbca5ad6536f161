/*
 * Returns the softkey command that belongs to a key.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.Interfaces
{
    public interface ICommandFactory
    {
        ISoftKeyCommand GetCommand(string key);
    }
}
