/*
 * Lets the user view and edit the parameters of all channels of a DTM as one XML text. Show
 * collects the channels, wraps each channel's parameter string in a Channel element with its path,
 * and opens XmlTextForm with an apply function. Applying parses the edited text, matches each
 * Channel element to a channel by path, and hands the element's first child back to that channel.
 * Parameter strings that are not well-formed XML are shown as CDATA text.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.DtmChannelParameterEditor
{
    /// <summary>
    /// Shows the channel parameters of a DTM (FDT IDtmChannel), one XML document per channel path in a
    /// ChannelParameters document; Apply hands each channel's edited document back to its channel.
    /// </summary>
    public static class DtmChannelParameterWindow
    {
        public static void Show(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmProxy));
            }

            // A DTM that does not implement IDtmChannel is rejected before any window opens.
            if (!(dtmProxy.EncapsulatedObject is IDtmChannel dtmChannel))
            {
                throw new InvalidOperationException(string.Format("The DTM '{0}' has no channels.", dtmProxy.Name));
            }

            // Kept as a list because the apply function runs later, on each Apply click, and looks
            // channels up in it by path.
            var channels = new System.Collections.Generic.List<IFdtChannel>();
            foreach (IFdtChannel channel in dtmChannel.GetChannels())
            {
                channels.Add(channel);
            }

            var document = new XElement("ChannelParameters",
                channels.Select(c => new XElement("Channel",
                    new XAttribute("Path", c.GetChannelPath() ?? string.Empty),
                    ParseOrText(c.GetChannelParameters(string.Empty, string.Empty)))));

            Func<string, bool> apply = text =>
            {
                XElement edited;
                try
                {
                    edited = XElement.Parse(text);
                }
                catch (System.Xml.XmlException)
                {
                    return false;
                }

                var ok = true;
                foreach (var channelElement in edited.Elements("Channel"))
                {
                    var path = (string)channelElement.Attribute("Path");
                    // The path is matched by exact string comparison against a fresh
                    // GetChannelPath call; with duplicate paths, the first matching channel
                    // receives every element carrying that path.
                    var channel = channels.FirstOrDefault(c => c.GetChannelPath() == path);
                    var content = channelElement.Elements().FirstOrDefault();
                    // Every Channel element is tried even after a failure, and ok ends false when
                    // a path is unknown, an element has no child element, or a channel refuses the
                    // text. Empty or CDATA content has no child element, so such channels count as
                    // failed.
                    ok &= channel != null && content != null && channel.SetChannelParameters(string.Empty, string.Empty, content.ToString());
                }

                return ok;
            };

            using (var form = new XmlTextForm("DTM channel parameters: " + dtmProxy.Name, document.ToString(), apply))
            {
                form.ShowDialog();
            }
        }

        private static object ParseOrText(string xml)
        {
            try
            {
                // Null or empty parameters become empty content; anything else is parsed as one
                // element.
                return string.IsNullOrEmpty(xml) ? string.Empty : XElement.Parse(xml);
            }
            catch (System.Xml.XmlException)
            {
                // Text that is not XML is kept visible and unchanged as CDATA.
                return new XCData(xml);
            }
        }
    }
}
