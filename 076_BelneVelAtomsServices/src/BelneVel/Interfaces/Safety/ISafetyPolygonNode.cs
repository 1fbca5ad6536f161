/*
 * A named space point with an activation setting and a position index.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyPolygonNode : ISafetySpacePoint
    {
        IEnumValueData Active { get; }
        int Index { get; }
    }
}
