/*
 * Describes one PROFINET device under the controller. DeviceBase supplies the name, data lengths
 * and alarm flag; this constructor adds the active flag, the AR user ID read from the DTM's ArId
 * variable, and the byte-swap entries from Swap.Create. WriteXml writes a Device element from
 * these values, followed by one Swap child per entry; ControllerInstance calls it for each device.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Syritia.Fdt.Container;

using Jigfdt.Fdt100;

using BelneVel.Dtms.Common;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver2
{
    internal class Device : DeviceBase, IXmlSerializable
    {
        internal Device (IDtmProxy deviceDtm, IXmlGenerationContext context)
            : base (deviceDtm)
        {
            // A missing IsActive value counts as active, because only the exact text "False" gives
            // false.
            this.IsActive = deviceDtm.IsActive ();
            // GetVariable returns an object, and the (ushort) cast unboxes it, so any runtime type
            // other than ushort makes the cast throw InvalidCastException.
            this.ArUserId = (ushort) ((IDtm) deviceDtm.EncapsulatedObject).GetVariable ("ArId", typeof (ushort));
            // InputDataLength is set by the base constructor before this body runs; it is passed
            // as Swap.Create's inputOffset, and zero as its outputOffset.
            this.Swaps = Swap.Create (context, deviceDtm, (int) this.InputDataLength, 0);
        }

        internal uint ArUserId { get; set; }

        internal bool IsActive { get; set; }

        internal List<Swap> Swaps { get; set; }

        public XmlSchema GetSchema ()
        {
            // Not implemented
            return null;
        }

        public void ReadXml (XmlReader reader)
        {
            throw new System.NotSupportedException ();
        }

        public void WriteXml (XmlWriter writer)
        {
            writer.WriteStartElement ("Device");

            writer.WriteStartAttribute ("Name");
            writer.WriteValue (this.DeviceName);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("ARUserID");
            writer.WriteValue (this.ArUserId);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("InputDataLength");
            writer.WriteValue (this.InputDataLength);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("OutputDataLength");
            writer.WriteValue (this.OutputDataLength);
            writer.WriteStartAttribute ("DiagnosticAlarmActive");
            writer.WriteValue (this.DiagnosticAlarmActive);
            writer.WriteEndAttribute ();

            writer.WriteStartAttribute ("IsActive");
            writer.WriteValue (this.IsActive);
            writer.WriteEndAttribute ();

            // Swap.Create never returns null, so this check only matters if Swaps is reassigned
            // later.
            if (this.Swaps != null)
            {
                foreach (Swap swap in this.Swaps)
                {
                    swap.WriteXml (writer);
                }
            }

            writer.WriteEndElement ();
        }
    }
}
