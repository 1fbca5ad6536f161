using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    /// <summary>
    /// Represents the <see cref="KrcAxesMeasureChannelsElement" />.
    /// </summary>
    /// <seealso cref="KrcAxesElement" />
    public class KrcAxesMeasureChannelsElement
    {
        private XElement element;
        private IList<KrcAxesMeasureChannelElement> measurechannel;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="KrcAxesMeasureChannelsElement" /> class.
        /// </summary>
        /// <param name="element">The <see cref="XElement" /> to attach.</param>
        public KrcAxesMeasureChannelsElement(XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            this.element = element;
        }

        /// <summary>
        /// Gets the measure channel.
        /// </summary>
        /// <value>The measure channel.</value>
        public IList<KrcAxesMeasureChannelElement> MeasureChannel
        {
            get
            {
                // Built once from the MeasureChannel children and cached. Entries added to the
                // list reach the XML only through ToXElement.
                return this.measurechannel ?? (this.measurechannel = this.element.Elements("MeasureChannel").Select(x => new KrcAxesMeasureChannelElement(x)).ToList());
            }
        }

        /// <summary>
        /// Converts the <see cref="KrcAxesMeasureChannelsElement"/> to an <see cref="XElement"/>.
        /// </summary>
        /// <returns>The <see cref="XElement"/>.</returns>
        public XElement ToXElement()
        {
            // Replaces the wrapped element with a new MeasureChannels element filled from the
            // list. The returned element is not part of the loaded document, and channel elements
            // that already have a parent are copied by Add.
            IList<KrcAxesMeasureChannelElement> channels = this.MeasureChannel;
            element = new XElement("MeasureChannels");
            foreach (KrcAxesMeasureChannelElement item in channels)
            {
                this.element.Add(item.ToXElement());
            }

            return this.element;
        }
    }
}
