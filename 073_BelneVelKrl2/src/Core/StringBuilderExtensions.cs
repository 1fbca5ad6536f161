/*
 * Two chaining helpers that append a sequence of strings to a StringBuilder and return the same
 * builder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BelneVel.Krl2.Core
{
    public static class StringBuilderExtensions
    {
        public static StringBuilder AppendWithNewlinesBetweenItems(this StringBuilder stringBuilder,
            IEnumerable<string> items)
        {
            var isFirst = true;
            foreach (var item in items)
            {
                // The line break goes before every item except the first, so nothing trails the
                // last item and an empty sequence appends nothing.
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    stringBuilder.AppendLine();
                }

                stringBuilder.Append(item);
            }

            return stringBuilder;
        }
                
        public static StringBuilder AppendItems(this StringBuilder stringBuilder, IEnumerable<string> items)
        {
            foreach (var item in items)
            {
                stringBuilder.Append(item);
            }
            return stringBuilder;
        }
    }
}
