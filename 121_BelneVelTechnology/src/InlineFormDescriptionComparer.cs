/*
 * Sort order for inline form descriptions. Nulls go last, and the BasisTech and VwTech options
 * come before any other option. Within the same group, MergeOrder decides.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.Technology
{
    internal class InlineFormDescriptionComparer : IComparer<IInlineFormDescription>
    {
        public int Compare(IInlineFormDescription x, IInlineFormDescription y)
        {
            if (x == null)
            {
                return y != null ? 1 : 0;
            }

            if (y == null)
            {
                return -1;
            }

            // Equal options sort by MergeOrder alone; options are compared ignoring case, and two
            // nulls count as equal.
            if (string.Equals(x.Option, y.Option, StringComparison.InvariantCultureIgnoreCase))
            {
                return x.MergeOrder.CompareTo(y.MergeOrder);
            }

            // For example, x with option BasisTech and MergeOrder 5 against y with option Foo and
            // MergeOrder 1 gives -1, so x comes first despite its larger MergeOrder.
            if (string.Equals(x.Option, InlineFormManager.BasisTech, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(x.Option, InlineFormManager.VwTech, StringComparison.InvariantCultureIgnoreCase))
            {
                return string.Equals(y.Option, InlineFormManager.BasisTech, StringComparison.InvariantCultureIgnoreCase) ||
                    string.Equals(y.Option, InlineFormManager.VwTech, StringComparison.InvariantCultureIgnoreCase)
                    ? x.MergeOrder.CompareTo(y.MergeOrder)
                    : -1;
            }

            if (string.Equals(y.Option, InlineFormManager.BasisTech, StringComparison.InvariantCultureIgnoreCase) ||
                string.Equals(y.Option, InlineFormManager.VwTech, StringComparison.InvariantCultureIgnoreCase))
            {
                return 1;
            }

            // Two different options, neither of them BasisTech or VwTech, fall back to MergeOrder.
            return x.MergeOrder.CompareTo(y.MergeOrder);
        }
    }
}
