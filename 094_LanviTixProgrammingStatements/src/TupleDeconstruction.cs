using System;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Deconstruction of reference tuples (not offered by .NET Framework 4.8).
    /// </summary>
    internal static class TupleDeconstruction
    {
        public static void Deconstruct<T1, T2, T3>(this Tuple<T1, T2, T3> tuple, out T1 item1, out T2 item2, out T3 item3)
        {
            item1 = tuple.Item1;
            item2 = tuple.Item2;
            item3 = tuple.Item3;
        }
    }
}
