/*
 * Decides whether two elements' attributes are equal, comparing each attribute by qualified name
 * and exact value. Namespace declarations are left out. Attributes are paired by position, or by
 * name when the options ignore attribute order. ComputeDifference turns a failed comparison, or a
 * missing side, into a Difference.
 */
namespace BelneVel.CoreUtil.FileComparing.Comparers
{
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Compares attributes by name and value, in order or (with <see cref="XOptions.IgnoreAttributeOrder"/>) by name.
    /// </summary>
    public class AttributComparer
    {
        public AttributComparer(XOptions options)
        {
            this.Options = options ?? new XOptions();
        }

        public XOptions Options { get; private set; }

        public virtual bool CompareAttribute(XAttribute left, XAttribute right)
        {
            return left.Name == right.Name && left.Value == right.Value;
        }

        public virtual bool CompareAttributes(XElement left, XElement right)
        {
            // Without namespace declarations, a differing xmlns prefix alone does not make
            // elements unequal.
            var leftAttributes = left.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
            var rightAttributes = right.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
            if (leftAttributes.Count != rightAttributes.Count)
            {
                return false;
            }

            for (var i = 0; i < leftAttributes.Count; i++)
            {
                // With a="1" b="2" against b="2" a="1", pairing by position fails at a against b,
                // while lookup by name succeeds.
                var other = this.Options.IgnoreAttributeOrder ? right.Attribute(leftAttributes[i].Name) : rightAttributes[i];
                if (other == null || !this.CompareAttribute(leftAttributes[i], other))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The difference between two attributes, or null when they are equal.
        /// </summary>
        public virtual Difference ComputeDifference(XAttribute left, XAttribute right)
        {
            // When either side is null a Difference is always returned.
            if (left != null && right != null && this.CompareAttribute(left, right))
            {
                return null;
            }

            return new Difference(left, right);
        }
    }
}
