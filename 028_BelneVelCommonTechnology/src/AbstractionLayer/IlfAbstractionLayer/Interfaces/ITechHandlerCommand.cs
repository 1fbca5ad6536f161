/*
 * A command with an id and a resource key that wraps an underlying Command object, which can be
 * replaced.
 */
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface ITechHandlerCommand
    {
        string Id { get; set; }

        Command InternalCommand { get; set; }

        string ResourceKey { get; set; }
    }
}
