/*
 * Holds an index together with a string, both set once by the constructor and read-only after.
 */
namespace BelneVel.Update.PackageUtils.Parsing
{
    internal class IndexOfAnyResult
    {
        public IndexOfAnyResult(int index, string any)
        {
            Index = index;
            Any = any;
        }

        public int Index { get; }

        public string Any { get; }
    }
}
