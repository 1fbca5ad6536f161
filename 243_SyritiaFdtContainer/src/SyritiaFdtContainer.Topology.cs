using System.Linq;
using System.Text.RegularExpressions;

namespace Syritia.Fdt.Container
{
    public partial class SyritiaFdtContainer
    {
        /// <summary>
        /// Removes the DTM with the system tag <paramref name="systemTag"/> (with the devices below it)
        /// from the channel with the path <paramref name="channelPath"/> (the project root when empty);
        /// false when it is not there or its channel refuses.
        /// </summary>
        public bool DeleteChild(string systemTag, string channelPath)
        {
            IDtmProxy node = this.GetDtmProxyBySystemTag(systemTag);
            if (node == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(channelPath) && !(node.Parent is FdtChannelProxy channel && channel.ChannelPath == channelPath))
            {
                return false;
            }

            return this.RemoveChild(node);
        }

        /// <summary>
        /// The DTM info document inside an <c>FDT</c> root element (the form the FDT topology hands
        /// over), or <paramref name="document"/> itself when it has no such root.
        /// </summary>
        private static string UnwrapFdtRoot(string document)
        {
            if (document == null)
            {
                return null;
            }

            Match match = Regex.Match(document, @"^\s*<FDT(\s[^>]*)?>(?<inner>.*)</FDT>\s*$", RegexOptions.Singleline);
            return match.Success ? match.Groups["inner"].Value : document;
        }
    }
}
