/*
 * Decides recursively whether two elements are equal: same qualified name, equal attributes from
 * the attribute comparer, then equal child nodes. Child nodes are paired by position, or, when
 * element order is ignored, each left node takes the first matching right node that is still
 * unused. Comments can be left out, and text, comments and elements each have their own
 * comparison.
 */
namespace BelneVel.CoreUtil.FileComparing.Comparers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Compares two elements with their attributes, text and child elements. Child elements are compared through
    /// <see cref="CompareElements"/> again, so an override decides for every level.
    /// </summary>
    public class ElementComparer
    {
        public ElementComparer(XOptions options)
        {
            this.Options = options ?? new XOptions();
            // A comparer supplied in the options is used as given; otherwise a default one sharing
            // these options is created.
            this.AttributeComparer = this.Options.AttributeComparer ?? new AttributComparer(this.Options);
        }

        public XOptions Options { get; private set; }

        protected AttributComparer AttributeComparer { get; private set; }

        public virtual bool CompareElements(XElement one, XElement two)
        {
            if (one == null || two == null)
            {
                // Two nulls are equal, and one null against an element is not.
                return one == two;
            }

            if (one.Name != two.Name || !this.AttributeComparer.CompareAttributes(one, two))
            {
                return false;
            }

            return this.CompareNodes(one.Nodes(), two.Nodes());
        }

        internal bool CompareNodes(IEnumerable<XNode> oneNodes, IEnumerable<XNode> twoNodes)
        {
            // Relevant returns new lists, so removing matched nodes below leaves the caller's
            // nodes unchanged.
            var left = this.Relevant(oneNodes);
            var right = this.Relevant(twoNodes);
            if (left.Count != right.Count)
            {
                return false;
            }

            if (!this.Options.IgnoreElementOrder)
            {
                // The ordered case compares pairs at the same index; the equal counts checked
                // above keep right[i] in range.
                return !left.Where((node, i) => !this.CompareNode(node, right[i])).Any();
            }

            // Each left node needs its own partner on the right; a partner is used once.
            foreach (var node in left)
            {
                var match = right.FirstOrDefault(candidate => this.CompareNode(node, candidate));
                if (match == null)
                {
                    return false;
                }

                // Removing the match stops one right node from serving two left nodes. For
                // example, left [x, x] against right [x, y] fails on the second x.
                right.Remove(match);
            }

            return true;
        }

        private bool CompareNode(XNode one, XNode two)
        {
            // The node type check makes the casts below safe, and it keeps CDATA and plain text,
            // both XText, from matching each other.
            if (one.NodeType != two.NodeType)
            {
                return false;
            }

            switch (one)
            {
                case XElement element:
                    return this.CompareElements(element, (XElement)two);
                case XText text:
                    // Text is compared exactly, so whitespace-only text nodes kept at load time
                    // count.
                    return text.Value == ((XText)two).Value;
                case XComment comment:
                    return comment.Value == ((XComment)two).Value;
                default:
                    // Other nodes, such as processing instructions, are compared with
                    // XNode.DeepEquals.
                    return XNode.DeepEquals(one, two);
            }
        }

        private List<XNode> Relevant(IEnumerable<XNode> nodes)
        {
            return nodes.Where(n => !(this.Options.IgnoreComments && n is XComment)).ToList();
        }
    }
}
