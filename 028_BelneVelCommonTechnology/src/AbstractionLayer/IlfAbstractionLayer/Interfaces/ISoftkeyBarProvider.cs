/*
 * Gives access to softkey bars by id.
 */
namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface ISoftkeyBarProvider
    {
        ISoftkeyBar this[string id] { get; }
    }
}
