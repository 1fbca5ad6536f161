/*
 * Shows, read-only, the function block instance data that a DTM's channels give for the DTM's
 * system tag. Each channel implementing IFdtFunctionBlockData adds an XML comment line with its
 * path followed by its data. When no channel adds anything, Show throws instead of opening the
 * window.
 */
using System;
using System.Linq;
using System.Text;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.DtmPlcToolAnnexEditor
{
    /// <summary>
    /// Shows the function block instance data (FDT annex for PLC tools, IFdtFunctionBlockData) that the
    /// channels of a DTM give for the DTM's system tag.
    /// </summary>
    public static class DtmPlcToolAnnexWindow
    {
        public static void Show(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                throw new ArgumentNullException(nameof(dtmProxy));
            }

            var text = new StringBuilder();
            var channels = new System.Collections.Generic.List<IFdtChannel>();
            // A DTM without IDtmChannel leaves the list empty and so ends in the exception below.
            if (dtmProxy.EncapsulatedObject is IDtmChannel dtmChannel)
            {
                foreach (IFdtChannel item in dtmChannel.GetChannels())
                {
                    channels.Add(item);
                }
            }

            foreach (var channel in channels)
            {
                if (channel is IFdtFunctionBlockData functionBlockData)
                {
                    text.AppendLine("<!-- Channel " + channel.GetChannelPath() + " -->");
                    text.AppendLine(functionBlockData.GetFBInstanceData(dtmProxy.SystemTag));
                }
            }

            if (text.Length == 0)
            {
                throw new InvalidOperationException(string.Format("No channel of the DTM '{0}' gives function block data.", dtmProxy.Name));
            }

            // A null apply function makes XmlTextForm read-only, with only a Close button.
            using (var form = new XmlTextForm("PLC tool annex: " + dtmProxy.Name, text.ToString(), null))
            {
                form.ShowDialog();
            }
        }
    }
}
