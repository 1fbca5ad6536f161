/*
 * Internal contract for a named parent that exposes a read-write LoadAll flag.
 */
namespace BelneVel.Debugging
{
    internal interface IComponentParent
    {
        string Name { get; }

        bool LoadAll { get; set; }
    }
}
