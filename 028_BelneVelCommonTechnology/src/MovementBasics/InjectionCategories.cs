/*
 * Holds one category key, MovementBase, whose string value equals its own name.
 */
namespace BelneVel.Common.Technology.MovementBasics
{
    public class InjectionCategories
    {
        public const string MovementBase = nameof(MovementBase);
    }
}
