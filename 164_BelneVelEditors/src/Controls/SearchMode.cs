/*
 * Search timing modes, instant or delayed; Instant is the default value.
 */
namespace BelneVel.Editors.Controls
{
    public enum SearchMode
    {
        Instant,

        Delayed
    }
}
