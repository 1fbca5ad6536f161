/*
 * Writes the ProcessData element in a fixed order: Send and Recv entries first, then one Sm
 * element per sync manager, then the TxPdo and RxPdo entries. Any null array is skipped.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    using System.Xml;

    internal class SlaveProcessData
    {
        public PdoElement[] Send { get; set; }

        public PdoElement[] Receive { get; set; }

        public SlaveSyncManager[] Sm { get; set; }

        public SlavePdo[] TxPdos { get; set; }

        public SlavePdo[] RxPdos { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ProcessData");
            if (Send != null)
            {
                foreach (PdoElement element in Send)
                {
                    // Entries from Send use the element name Send, while entries from Receive
                    // below use Recv.
                    element.WriteXml("Send", writer);
                }
            }
            if (Receive != null)
            {
                foreach (PdoElement element2 in Receive)
                {
                    element2.WriteXml("Recv", writer);
                }
            }
            // The counter also advances for null entries, so each element name keeps its array
            // position: Sm = [a, null, b] writes Sm0 and Sm2.
            int index = 0;
            if (Sm != null)
            {
                foreach (SlaveSyncManager manager in Sm)
                {
                    if (manager != null)
                    {
                        manager.WriteXml(index, writer);
                    }
                    index++;
                }
            }
            if (TxPdos != null)
            {
                foreach (SlavePdo pdo in TxPdos)
                {
                    pdo.WriteXml("TxPdo", writer);
                }
            }
            if (RxPdos != null)
            {
                foreach (SlavePdo pdo2 in RxPdos)
                {
                    pdo2.WriteXml("RxPdo", writer);
                }
            }
            writer.WriteEndElement();
        }
    }
}
