/*
 * Extends the base XML attribute comparer with two lists of attribute local names. Names in the
 * first list are removed from both elements before comparing, always count as equal and produce no
 * difference. Names in the second list may be missing on the right without failing, but only when
 * the options ignore attribute order. Both lists must be non-null because they are queried without
 * checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BelneVel.CoreUtil.FileComparing;
using BelneVel.CoreUtil.FileComparing.Comparers;

namespace BelneVel.FieldbusMerge
{
    /// <summary>
    /// Comparer, der für Attributsvergleiche eine Liste von Attributen berücksichtigt, die nicht verglichen werden dürfen.<br/>
    /// Diese Attribute werden explizit von der Anwendung übermittelt.<br/>
    /// <br/>
    /// This comparer will take attribute names inside 'attributesToIngore' and not compare
    /// their content when generating the difference.
    /// </summary>
    public class AttributeComparerWithIgnoreList : AttributComparer
    {
        private readonly IList<string> attributesToIgnore;
        private readonly IList<string> attributesToIgnoreIfNotExists;

        public AttributeComparerWithIgnoreList(XOptions xoptions, IList<string> attributesToIgnore, IList<string> attributesToIgnoreIfNotExists) : base(xoptions)
        {
            this.attributesToIgnore = attributesToIgnore;
            this.attributesToIgnoreIfNotExists = attributesToIgnoreIfNotExists;
        }

        /// <inheritdoc />
        public override bool CompareAttribute(XAttribute left, XAttribute right)
        {
            // This also covers direct calls, since CompareAttributes has already filtered these
            // names out of its own lists.
            return attributesToIgnore.Contains(left.Name.LocalName) || base.CompareAttribute(left, right);
        }

        /// <inheritdoc />
        public override bool CompareAttributes(XElement left, XElement right)
        {
            var leftAttrs = left.Attributes().Where(x => !IsAttributeIgnored(x)).ToList();
            var rightAttrs = right.Attributes().Where(x => !IsAttributeIgnored(x)).ToList();

            if (Options.IgnoreAttributeOrder)
                return CompareAttributesIgnoreOrder(right, leftAttrs, rightAttrs);

            // In ordered mode, attributes are paired by position after filtering, so the counts
            // must match first. The second list plays no part here.
            if (leftAttrs.Count != rightAttrs.Count)
                return false;

            for (var i = 0; i < leftAttrs.Count; i++)
                if (!CompareAttribute(leftAttrs[i], rightAttrs[i]))
                    return false;

            return true;
        }

        /// <inheritdoc />
        public override Difference ComputeDifference(XAttribute left, XAttribute right)
        {
            return attributesToIgnore.Contains(left.Name.LocalName) ? null : base.ComputeDifference(left, right);
        }

        private bool CompareAttributesIgnoreOrder(XElement right, List<XAttribute> leftAttributes, List<XAttribute> rightAttributes)
        {
            foreach (var leftAttr in leftAttributes)
            {
                // The lookup is by full name on the right element, so order does not matter. An
                // attribute from the first list never gets here because the left list is already
                // filtered.
                var rightAttr = right.Attribute(leftAttr.Name);
                if (rightAttr == null)
                {
                    if (attributesToIgnoreIfNotExists.Contains(leftAttr.Name.LocalName))
                        continue;
                    return false;
                }

                if (!CompareAttribute(leftAttr, rightAttr))
                    return false;
            }

            // Extra attributes on the right are caught by comparing counts that leave out the
            // second list on both sides. Example: left {a, b, x}, right {a, b}, with x in the
            // second list: a and b match and x is skipped, giving 2 against 2, so true. With an
            // extra c on the right it is 2 against 3, so false.
            var realLeftAttributes = leftAttributes.Count(x => !attributesToIgnoreIfNotExists.Contains(x.Name.LocalName));
            return realLeftAttributes == rightAttributes.Count(x => !attributesToIgnoreIfNotExists.Contains(x.Name.LocalName));
        }

        private bool IsAttributeIgnored(XAttribute attr)
        {
            return attributesToIgnore.Contains(attr.Name.LocalName);
        }
    }
}
