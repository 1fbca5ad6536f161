/*
 * Gives typed access to the sections under the root of a KrcAxes XML document handled by
 * XmlMadaFile. Each section property looks up its child of Document.Root on first access and
 * caches the wrapper, so later reads return the same object and edits reach the same XElement.
 * Missing sections are handled in two ways. Axes, MeasureChannels and Sensors pass the lookup
 * result straight to constructors that throw ArgumentNullException on null. Braketest and
 * ModelControlData return null instead.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files.KrcAxes
{
    internal class KrcAxesFile : XmlMadaFile
    {
        private KrcAxesAxesElement axes;
        private KrcAxesBrakeTestElement braketest;
        private KrcAxesMeasureChannelsElement measurechannels;
        private KrcAxesModelControlDataElement modelControlData;
        private KrcAxesSensorsElement sensors;

        public KrcAxesFile(IFileInfo fileInfo)
        : base(fileInfo)
        {
        }

        internal KrcAxesFile(XDocument document)
        : base(document)
        {
        }

        public KrcAxesAxesElement Axes
        {
            get
            {
                if (axes == null)
                {
                    XElement el = Element.Element("Axes");
                    axes = new KrcAxesAxesElement(el);
                }

                return axes;
            }
        }

        public KrcAxesBrakeTestElement Braketest
        {
            get
            {
                // While Braketest is absent, every call checks again, so an element added later is
                // picked up; once it is found, the wrapper is cached.
                if (braketest == null && Element.Element("Braketest") != null)
                {
                    braketest = new KrcAxesBrakeTestElement(Element.Element("Braketest"));
                }

                return braketest;
            }
        }

        public KrcAxesMeasureChannelsElement MeasureChannels
        {
            get
            {
                if (measurechannels == null)
                {
                    XElement el = Element.Element("MeasureChannels");
                    measurechannels = new KrcAxesMeasureChannelsElement(el);
                }

                return measurechannels;
            }
        }

        public KrcAxesModelControlDataElement ModelControlData
        {
            get
            {
                if (modelControlData == null)
                {
                    XElement el = Element.Element("ModelControlData");
                    if (el == null)
                    {
                        // Returns null without caching anything, so a missing ModelControlData is
                        // looked up again on the next access.
                        return null;
                    }

                    modelControlData = new KrcAxesModelControlDataElement(el);
                }

                return modelControlData;
            }
        }

        public KrcAxesSensorsElement Sensors
        {
            get
            {
                if (sensors == null)
                {
                    XElement el = Element.Element("Sensors");
                    sensors = new KrcAxesSensorsElement(el);
                }

                return sensors;
            }
        }

        /// <summary>
        /// This is the common starting point for every section lookup.
        /// </summary>
        private XElement Element
        {
            get { return Document.Root; }
        }
    }
}
