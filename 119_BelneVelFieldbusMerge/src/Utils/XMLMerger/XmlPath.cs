/*
 * Ordered list of XmlNode steps that renders itself as one slash-joined XPath and can be cut short
 * to address an ancestor.
 */
namespace BelneVel.FieldbusMerge.Utils.XMLMerger
{
    using System.Collections.Generic;
    using System.Text;

    internal class XmlPath : List<XmlNode>
    {
        /// <summary>
        /// The whole path, every node included.
        /// </summary>
        public string GetXPath()
        {
            return this.GetXPath(0);
        }

        /// <summary>
        /// revert drops that many trailing steps. With three steps, 0 gives all three joined, 1
        /// gives the first two, 3 gives an empty string, and 4 gives null.
        /// </summary>
        public string GetXPath(int revert)
        {
            var path = new StringBuilder();
            var first = true;
            if (revert > this.Count)
            {
                return null;
            }
            for (int i = 0; i < Count - revert; i++)
            {
                if (!first)
                {
                    path.Append("/");
                }
                path.Append(this[i].GetXPath());
                first = false;
            }

            return path.ToString();
        }
    }
}
