using Syritia.Fdt.Container;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Ethercat.EcatmsSysX44Swap1
{
    /// <summary>
    /// Element containing a list of Swap elements
    /// </summary>
    public class SwapList : IXmlSerializable
    {
        #region ctor
        /// <summary>
        /// Keeps the list that was passed in, not a copy of it.
        /// </summary>
        internal SwapList(List<Swap> swaps)
        {
            Swaps = swaps;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets and sets a list of Swap elements
        /// , type=SubElementListOccurs<tns:Swap, 0, unbounded, false> use=none
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal List<Swap> Swaps { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the XML schema.
        /// </summary>
        /// <returns>XML schema.</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            // no schema used, because code is generated
            return null;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">Reader to read serialized object from.</param>
        /// <exception cref="NotSupportedException">always thrown because not used</exception>
        public void ReadXml(XmlReader reader)
        {
            // Not used, we just generate the XML file .
            throw new System.NotSupportedException();
        }


        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("SwapList");

            // A null list still writes an empty SwapList element.
            if (Swaps != null)
            {
                foreach (var swap in Swaps)
                {
                    swap.WriteXml(writer);
                }
            }
            writer.WriteEndElement();
        }
        #endregion
        /// <summary>
        /// Walks the DTM tree breadth-first, starting at dtmProxy. The children of a DTM are
        /// project nodes, and the children of those nodes are DTMs again. The root's swaps come
        /// first, then each level in the order it was queued.
        /// </summary>
        internal static SwapList Create(IXmlGenerationContext context, IDtmProxy dtmProxy)
        {
            List<Swap> swaps = new List<Swap>();
            var allDtmsOfInterest = new Queue<IDtmProxy>();
            allDtmsOfInterest.Enqueue(dtmProxy);
            while (allDtmsOfInterest.Count > 0)
            {
                var element = allDtmsOfInterest.Dequeue();
                // The foreach casts each element to the stated type. An element of another type
                // throws InvalidCastException.
                foreach (IProjectNode p in element.Children)
                {
                    foreach (IDtmProxy item in p.Children)
                    {
                        allDtmsOfInterest.Enqueue(item);
                    }
                }
                // Children are queued before this DTM's swaps are added. That keeps the queue
                // growing level by level while the list follows the visiting order.
                swaps.AddRange(Swap.Create(context, element, 0, -1546));
            }
            return new SwapList(swaps);
        }
    }
}
