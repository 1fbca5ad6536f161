/*
 * Loads an axis data XML file into a list of numbered axes and writes it back out. On load, each
 * Axis element that has a Number attribute becomes an AxisDataAxisElement. That element holds the
 * parsed number and the element's XML text with Number removed. CreateDocument builds a DynDat
 * root and re-parses each stored text, attaching Number again.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parsing
{
    public class AxisDataAxisElement
    {
        public AxisDataAxisElement(int number, string content)
        {
            Number = number;
            Content = content;
        }

        public int Number { get; set; }

        public string Content { get; set; }

        public XElement ToXElement()
        {
            // Content must be well-formed XML with one root element, or Parse throws. If it
            // already has a Number attribute, adding another throws.
            XElement element = XElement.Parse(Content);
            element.Add(new XAttribute(nameof(Number), Number));
            return element;
        }
    }

    public class AxisDataFile : XmlMadaFile
    {
        /// <summary>
        /// File path recorded in the root element that CreateDocument writes.
        /// </summary>
        private const string FilePath = @"Config:\User\Common\Mada\AxisData.xml";

        private List<AxisDataAxisElement> axes;

        public AxisDataFile(string path, Stream stream, IMadaFileLoader loader)
            : base(path, stream, loader)
        {
            InitializeAxes();
        }

        public AxisDataFile(string path, IMadaFileLoader loader)
            : base(path, loader)
        {
            InitializeAxes();
        }

        /// <summary>
        /// Leaves Axes empty so a caller can fill it before calling CreateDocument.
        /// </summary>
        internal AxisDataFile()
        {
        }

        public IList<AxisDataAxisElement> Axes => 
            axes ?? (axes = new List<AxisDataAxisElement>());

        public override XDocument CreateDocument()
        {
            XElement element = CreateRootElement(
                "DynDat",
                FilePath,
                "AxisData.xsd");
            foreach (AxisDataAxisElement axisData in Axes)
            {
                element.Add(axisData.ToXElement());
            }

            return new XDocument(element);
        }

        private void InitializeAxes()
        {
            // Descendants finds Axis elements at any depth. Those without a Number attribute are
            // skipped and do not appear in the output.
            IEnumerable<XElement> erfAxElements = Document.Descendants("Axis");

            foreach (XElement erfAxElement in erfAxElements)
            {
                XAttribute attribute = erfAxElement.Attribute("Number");
                if (attribute != null)
                {
                    // int.Parse throws FormatException on a non-numeric Number value.
                    int number = int.Parse(attribute.Value);
                    // Removing the attribute before ToString keeps Number out of Content, so
                    // ToXElement can add it without duplicating it. For example, <Axis Number="3"
                    // X="1"/> is stored as 3 and <Axis X="1" />, then written as <Axis X="1"
                    // Number="3" />.
                    attribute.Remove();

                    AxisDataAxisElement axisData = new AxisDataAxisElement(
                        number,
                        erfAxElement.ToString());

                    Axes.Add(axisData);
                }
            }
        }
    }
}
