/*
 * Models the KRC analog and digital I/O signals for one process direction and writes them to XML.
 * The Analog and Digital containers call static Create factories. These walk the generation
 * context's connections and keep those whose application side comes from "KrcIoAdapter" and whose
 * first original signal has the requested direction and kind. Each kept connection becomes an
 * Anin/Anout or In/Out. Every signal's base constructor finds its segment in ProcessData and turns
 * the fieldbus bit offset into segment-relative Start and End addresses. Output is one-way: every
 * ReadXml here throws NotSupportedException, and each subclass opens its own element before the
 * base classes add attributes and then child elements.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Syritia.SignalConnection;

    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

    using IConnection = BelneVel.SignalConnection.Common.IConnection;

    /// <summary>
    /// Analog signal whose KRC index and Format come only from the first original signal of the
    /// application side, whereas digital signals take the lowest index over all their original
    /// signals.
    /// </summary>
    public class AAnalogSignal : ASignal
    {
        #region Constructors and Destructors

        public AAnalogSignal(IConnection connection, ProcessData processData)
            : base(connection, processData)
        {
            // The value is read through an "as" cast, so the first original signal must implement
            // IAnalogKrcSignal; Create only builds analog signals for connections whose first
            // signal passes that check.
            var firstOriginalSignal = ConnectionHelper.GetFirstOriginalSignal(connection.Application.OriginalSignals);
            var originalSignal = firstOriginalSignal.OriginalSignal as IAnalogKrcSignal;
            this.KrcIndex = originalSignal.Index;
            this.Format = new Format(originalSignal);
        }

        #endregion

        #region Public Properties

        public Format Format { get; set; }

        public int KrcIndex { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns signals in the order of context.Connections, and an empty list when nothing
        /// matches. Only the first original signal decides direction and kind. Any direction other
        /// than Input or Output passes the filter but falls through the switch, so it yields an
        /// empty list.
        /// </summary>
        public static List<AAnalogSignal> Create(IXmlGenerationContext context, ProcessData processData, IOType direction)
        {
            // Generate Anin or Anout
            var signalList = new List<AAnalogSignal>();

            foreach (IConnection conn in context.Connections)
            {
                // Check if connected to an analog signal
                if (ConnectionHelper.GetSignalProviderSystemName(conn.Application) != "KrcIoAdapter")
                {
                    continue;
                }

                IList<IIOSignal> originalSignals =
                    ConnectionHelper.GetOriginalSignals(
                        ConnectionHelper.GetFirstOriginalSignal(conn.Application.OriginalSignals));

                // Indexing [0] assumes the first original signal expands to at least one
                // IIOSignal; signals of other directions or non-analog kinds are skipped.
                if (originalSignals[0].IOType != direction || (!(originalSignals[0] is IAnalogKrcSignal)))
                {
                    continue;
                }

                // ReSharper disable once SwitchStatementMissingSomeCases
                switch (direction)
                {
                    case IOType.Input:
                        signalList.Add(new Anin(conn, processData));
                        break;

                    case IOType.Output:
                        signalList.Add(new Anout(conn, processData));
                        break;
                }
            }

            return signalList;
        }

        /// <summary>
        /// The krcIndex attribute has to be written before base.WriteXml, because the base writes
        /// the Start and End child elements and XmlWriter accepts no attributes after child
        /// content; Format goes last for the same reason.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartAttribute("krcIndex");
            writer.WriteValue(this.KrcIndex);
            writer.WriteEndAttribute();

            base.WriteXml(writer);

            this.Format.WriteXml(writer);
        }
        #endregion
    }

    /// <summary>
    /// Base for digital In/Out signals; instances compare by KrcStartIndex so a list of them can be
    /// sorted into ascending KRC index order.
    /// </summary>
    public abstract class ADigitalSignal : ASignal, System.IComparable<ADigitalSignal>
    {
        #region Constructors and Destructors

        public ADigitalSignal(IConnection connection, ProcessData processData)
            : base(connection, processData)
        {
            // Starts at int.MaxValue so that Math.Min keeps the smallest index; for example,
            // indices 17, 9 and 12 give 9. With no original signals, the value stays int.MaxValue.
            // Each expanded item must implement IIndexedKrcSignal, or the cast throws
            // InvalidCastException.
            this.KrcStartIndex = int.MaxValue;
            foreach (var originalSignal in connection.Application.OriginalSignals)
            {
                foreach (var krcSignalItem in ConnectionHelper.GetOriginalSignals(originalSignal))
                {
                    this.KrcStartIndex =
                        System.Math.Min(this.KrcStartIndex, ((IIndexedKrcSignal)krcSignalItem).Index);
                }
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the signal bit size.
        /// This is the length from krcStartIndex to the krcEndIndex.
        /// </summary>
        public int BitSize
        {
            get
            {
                // Both offsets are inclusive bit positions, hence the +1; Start at bit 3 and End
                // at bit 10 give a BitSize of 8.
                return this.End.TotalBitOffset - this.Start.TotalBitOffset + 1;
            }
        }

        public int KrcStartIndex { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Creates the list of digital signals based in the context.
        /// </summary>
        /// <param name="context">The current XML generation context.</param>
        /// <param name="processData">The processData instance with segment information.</param>
        /// <param name="direction">The process direction.</param>
        /// <returns>The list of digital signals.</returns>
        public static List<ADigitalSignal> Create(
            IXmlGenerationContext context,
            ProcessData processData,
            IOType direction)
        {
            // Generate In or Out
            var signalList = new List<ADigitalSignal>();

            // Same filter as the analog factory, but it keeps IDigitalKrcSignal; the result keeps
            // connection order and is not sorted here.
            foreach (IConnection conn in context.Connections)
            {
                // Check if connected to an digital signal
                if (ConnectionHelper.GetSignalProviderSystemName(conn.Application) != "KrcIoAdapter")
                {
                    continue;
                }

                IList<IIOSignal> originalSignals =
                    ConnectionHelper.GetOriginalSignals(
                        ConnectionHelper.GetFirstOriginalSignal(conn.Application.OriginalSignals));

                if (originalSignals[0].IOType != direction || (!(originalSignals[0] is IDigitalKrcSignal)))
                {
                    continue;
                }

                // ReSharper disable once SwitchStatementMissingSomeCases
                switch (direction)
                {
                    case IOType.Input:
                        signalList.Add(new In(conn, processData));
                        break;

                    case IOType.Output:
                        signalList.Add(new Out(conn, processData));
                        break;
                }
            }

            return signalList;
        }

        /// <summary>
        /// Compare method for <see cref="ADigitalSignal"/>.
        /// </summary>
        /// <param name="other">
        /// The other <see cref="ADigitalSignal"/> object.
        /// </param>
        /// <returns>The result of comparing the KRC start indexes.</returns>
        public int CompareTo(ADigitalSignal other)
        {
            // Ascending by start index; a lower KRC index sorts first.
            return this.KrcStartIndex.CompareTo(other.KrcStartIndex);
        }

        public override void WriteXml(XmlWriter writer)
        {
            // krcStartIndex is written ahead of the base's segmentID attribute and the Start/End
            // elements, so the attribute lands on the open In or Out element.
            writer.WriteStartAttribute("krcStartIndex");
            writer.WriteValue(this.KrcStartIndex);
            writer.WriteEndAttribute();

            base.WriteXml(writer);
        }

        #endregion
    }

    /// <summary>
    /// Container for the analog signals of one direction; writes an "Analog" element holding each
    /// signal's own Anin/Anout element, or an empty element when no connection matched.
    /// </summary>
    public class Analog : IXmlSerializable
    {
        #region Constructors and Destructors

        public Analog(IXmlGenerationContext context, ProcessData processData, IOType direction)
        {
            this.Signals = AAnalogSignal.Create(context, processData, direction);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Filled in the constructor from AAnalogSignal.Create; WriteXml iterates it without a null
        /// check.
        /// </summary>
        public List<AAnalogSignal> Signals { get; set; }

        #endregion

        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Analog");

            foreach (AAnalogSignal signal in this.Signals)
            {
                signal.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }

    /// <summary>
    /// Analog input; its WriteXml opens the "Anin" element that the base attributes and children
    /// are written into.
    /// </summary>
    public class Anin : AAnalogSignal
    {
        #region Constructors and Destructors

        public Anin(IConnection connection, ProcessData processData)
            : base(connection, processData) { }

        #endregion

        #region Public Methods and Operators

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Anin");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }

    /// <summary>
    /// Analog output; it mirrors Anin but opens an "Anout" element.
    /// </summary>
    public class Anout : AAnalogSignal
    {
        #region Constructors and Destructors

        public Anout(IConnection connection, ProcessData processData)
            : base(connection, processData) { }

        #endregion

        #region Public Methods and Operators

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Anout");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }

    /// <summary>
    /// Bit address within a segment, stored as a byte offset plus a bit-in-byte offset (0 to 7).
    /// </summary>
    public abstract class AAddress : IXmlSerializable
    {
        #region Constructors and Destructors

        internal AAddress(int totalBitOffset)
        {
            // Splits a total bit offset: the shift by 3 divides by 8, and the mask 7 keeps the
            // remainder. For example, 21 gives byte 2 and bit 5. The split round-trips through
            // TotalBitOffset for any int, negative ones included (-3 gives byte -1, bit 5).
            this.SegmentByteOffset = totalBitOffset >> 3;
            this.SegmentBitOffset = totalBitOffset & 7;
        }

        #endregion

        #region Public Properties

        public int SegmentBitOffset { get; set; }

        public int SegmentByteOffset { get; set; }

        /// <summary>
        /// Gets the total offset in bits from start of the segment byte offset.
        /// </summary>
        public int TotalBitOffset
        {
            get
            {
                // Reverses the constructor's split: byte 2 and bit 5 give 2*8+5 = 21.
                return (this.SegmentByteOffset << 3) + this.SegmentBitOffset;
            }
        }

        #endregion

        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Writes only attributes, so an element must already be open; End.WriteXml opens an "End"
        /// element around this call.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartAttribute("segmentByteOffset");
            writer.WriteValue(this.SegmentByteOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("segmentBitOffset");
            writer.WriteValue(this.SegmentBitOffset);
            writer.WriteEndAttribute();
        }
        #endregion
    }
    /// <summary>
    /// Common base for analog and digital signals: it resolves the segment and computes the
    /// segment-relative start and end bit addresses.
    /// </summary>
    public abstract class ASignal : IXmlSerializable
    {
        #region Constructors and Destructors

        public ASignal(IConnection connection, ProcessData processData)
        {
            // Fieldbus.Offset is taken as a bit offset and segment.ByteOffset as bytes, hence the
            // shift by 3 before subtracting. End is the last occupied bit, Start + BitLength - 1.
            // Example: offset 100 bits, segment at byte 10 (80 bits) and BitLength 16 give Start
            // 20 (byte 2, bit 4) and End 35 (byte 4, bit 3).
            Segment segment = Segment.FindSegment(processData.Segments, connection);

            // Segment
            this.SegmentId = segment.SegmentId;

            // Signal start
            this.Start = new Start(connection.Fieldbus.Offset - (segment.ByteOffset << 3));

            // Signal end
            this.End = new End(this.Start.TotalBitOffset + connection.BitLength - 1);
        }

        #endregion

        #region Public Properties

        public End End { get; set; }

        /// <summary>
        /// Gets or sets the segment id to which this signal belongs to.
        /// </summary>
        public int SegmentId { get; set; }

        public Start Start { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Returns the XML schema needed for this DOM.
        /// </summary>
        /// <returns>
        /// The XML schema as XmlSchema instance or null if no schema is needed.
        /// </returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the KrcIo file from xml.
        /// </summary>
        /// <param name="reader">The input XML to read from.</param>
        /// <exception cref="System.NotSupportedException" />
        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// segmentID is written as an attribute before Start and End, because those become child
        /// elements. End resolves to End's own WriteXml through the property's declared type.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartAttribute("segmentID");
            writer.WriteValue(this.SegmentId);
            writer.WriteEndAttribute();

            this.Start.WriteXml(writer);
            this.End.WriteXml(writer);
        }
        #endregion
    }

    /// <summary>
    /// Writes a self-contained element of the form &lt;DataIntegrity value="true"/&gt; or
    /// value="false" from its single flag.
    /// </summary>
    public class DataIntegrity : IXmlSerializable
    {
        #region Constructors and Destructors

        public DataIntegrity(bool value)
        {
            this.Value = value;
        }

        #endregion

        #region Public Properties

        public bool Value { get; set; }

        #endregion

        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataIntegrity");
            writer.WriteStartAttribute("value");
            writer.WriteValue(this.Value);
            writer.WriteEndAttribute();
            writer.WriteEndElement();
        }

        #endregion
    }

    /// <summary>
    /// Container for the digital signals of one direction; they are written in the order Create
    /// returned, which follows the connections, since no sort is applied here.
    /// </summary>
    public class Digital : IXmlSerializable
    {
        #region Constructors and Destructors

        public Digital(IXmlGenerationContext context, ProcessData processData, IOType direction)
        {
            this.Signals = ADigitalSignal.Create(context, processData, direction);
        }

        #endregion

        #region Public Properties

        public List<ADigitalSignal> Signals { get; set; }

        #endregion

        #region Public Methods and Operators
        
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Digital");

            foreach (ADigitalSignal signal in this.Signals)
            {
                signal.WriteXml(writer);
            }

            writer.WriteEndElement();
        }

        #endregion
    }

    /// <summary>
    /// End address of a signal; it adds an "End" element wrapper around the AAddress attributes.
    /// </summary>
    public class End : AAddress
    {
        #region Constructors and Destructors

        public End(int totalBitOffset)
            : base(totalBitOffset) { }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// This hides AAddress.WriteXml rather than overriding it, so the "End" element appears
        /// only when the call goes through a reference typed as End, as ASignal's End property is;
        /// through an AAddress reference, only the bare attributes would be written.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("End");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }

    /// <summary>
    /// Digital input; its WriteXml opens the "In" element for the base attributes.
    /// </summary>
    public class In : ADigitalSignal
    {
        #region Constructors and Destructors

        public In(IConnection connection, ProcessData processData)
            : base(connection, processData) { }

        #endregion

        #region Public Methods and Operators

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("In");
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }

    /// <summary>
    /// Wraps the I/O links built from the context in an "IOLinking" element.
    /// </summary>
    public class IoLinking : IXmlSerializable
    {
        #region Constructors and Destructors

        public IoLinking(IXmlGenerationContext context)
        {
            this.IOLinks = IoLink.Create(context);
        }

        #endregion

        #region Public Properties

        public List<IoLink> IOLinks { get; set; }

        #endregion

        #region Public Methods and Operators

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("IOLinking");

            // A null IOLinks list still produces an empty IOLinking element.
            if (this.IOLinks != null)
            {
                foreach (IoLink ioLink in this.IOLinks)
                {
                    ioLink.WriteXml(writer);
                }
            }

            writer.WriteEndElement();
        }

        #endregion
    }
}
