// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.UX.Shared
{
    public static class ForEachHelper
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
