/*
 * Bundles an int index with a string in two public mutable fields, set together by a constructor
 * that takes the index first.
 */
namespace Landalia.MachineConfig.Tools.IniParser
{
    internal struct IndexOfAnyResult
    {
        public string any;

        public int index;

        public IndexOfAnyResult(int i, string _any)
        {
            any = _any;
            index = i;
        }
    }
}
