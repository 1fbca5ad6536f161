/*
 * Wraps a FastMeasuring XML element and exposes its direct Channel children as Channel wrappers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Landalia.MachineConfig.Files.NextGenDriveTech
{
    internal class FastMeasuring
    {
        private readonly XElement element;
        private IList<Channel> channel;
        /// <summary>
        /// Initializes a new instance of the <see cref="FastMeasuring"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public FastMeasuring(XElement element)
        {
            this.element = element ?? throw new ArgumentNullException("element");
        }

        /// <summary>
        /// Starts from a new, empty FastMeasuring element that belongs to no document, so Channel
        /// returns an empty list.
        /// </summary>
        public FastMeasuring()
        {
            this.element = new XElement("FastMeasuring");
        }

        /// <summary>
        /// Channels
        /// </summary>
        public IList<Channel> Channel
        {
            get
            {
                if(this.channel == null)
                {
                    // The list is built once and cached. Later XML edits don't show up in it, and
                    // changes to the list don't touch the XML.
                    this.channel = this.element.Elements("Channel").Select(x => new Channel(x)).ToList();
                }
                return this.channel;
            }
        }
    }
}
