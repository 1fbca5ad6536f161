/*
 * Compares two XML documents: first their declarations unless the options ignore them, then their
 * top-level nodes through one ElementComparer built from the options.
 */
namespace BelneVel.CoreUtil.FileComparing
{
    using System.Xml.Linq;

    using BelneVel.CoreUtil.FileComparing.Comparers;

    /// <summary>
    /// Tells whether two XML documents are equal under the given <see cref="XOptions"/> (none ignores anything).
    /// </summary>
    public class XmlComparer
    {
        private readonly ElementComparer comparer;

        public XmlComparer()
            : this(new XOptions())
        {
        }

        public XmlComparer(XOptions options)
        {
            this.comparer = new ElementComparer(options);
        }

        public bool Compare(XDocument one, XDocument two)
        {
            if (!this.comparer.Options.IgnoreDeclaration && !SameDeclaration(one.Declaration, two.Declaration))
            {
                return false;
            }

            return this.comparer.CompareNodes(one.Nodes(), two.Nodes());
        }

        private static bool SameDeclaration(XDeclaration one, XDeclaration two)
        {
            // Two missing declarations are equal; one missing declaration is not.
            if (one == null || two == null)
            {
                return one == two;
            }

            // Version, encoding and standalone are compared as exact, case-sensitive strings, so
            // "UTF-8" and "utf-8" differ.
            return one.Version == two.Version && one.Encoding == two.Encoding && one.Standalone == two.Standalone;
        }
    }
}
