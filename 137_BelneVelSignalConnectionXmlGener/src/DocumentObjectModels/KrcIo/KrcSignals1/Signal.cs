/*
 * Turns KRC I/O connections into one Signal record for each indexed analog or digital KRC signal
 * and writes each record as a "Signal" element. Create keeps only connections from "KrcIoAdapter"
 * and sets the master/slave class from the fieldbus side. It then sorts the records by I/O
 * category and KRC start index.
 */
namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcSignals1
{
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using Syritia.SignalConnection;

    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.Common.Enums;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1;

    using IConnection = BelneVel.SignalConnection.Common.IConnection;

    public class Signal : IXmlSerializable
    {
        #region Public Properties

        public ushort BitWidth { get; set; }

        public SignalType Class { get; set; }

        public IecType IecType { get; set; }

        public ushort KrcStartIndex { get; set; }

        public bool PermitOverride { get; set; }

        public IoCategory Type { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// One connection can yield several records, because every IO signal of its application
        /// side is examined, not only the first one.
        /// </summary>
        public static List<Signal> Create(IXmlGenerationContext context)
        {
            var signalList = new List<Signal>();

            foreach (IConnection conn in context.Connections)
            {
                if (ConnectionHelper.GetSignalProviderSystemName(conn.Application) != "KrcIoAdapter")
                {
                    continue;
                }

                SignalType masterSlave;

                // A "VirtualSignalProvider" fieldbus is always treated as Slave without inspecting
                // its signals; otherwise the first fieldbus original signal decides the class.
                if (ConnectionHelper.GetSignalProviderSystemName(conn.Fieldbus) ==
                         "VirtualSignalProvider")
                {
                    masterSlave = SignalType.Slave;
                }
                else
                {
                    var fieldbusSignal = ConnectionHelper
                        .GetFirstOriginalSignal(conn.Fieldbus.OriginalSignals).OriginalSignal
                            as IFdtSignal;

                    if (fieldbusSignal == null)
                    {
                        // A connection whose first fieldbus signal is not an IFdtSignal is skipped
                        // entirely, so none of its application signals are listed.
                        continue;
                    }

                    masterSlave = fieldbusSignal.IsMaster
                                                ? SignalType.Master
                                                : SignalType.Slave;
                }

                foreach (IIOSignal signal in ConnectionHelper.GetIoSignals(conn.Application.OriginalSignals))
                {
                    var indexedKrcSignal = signal as IIndexedKrcSignal;
                    if (indexedKrcSignal == null)
                    {
                        continue;
                    }

                    // Only indexed signals that are also digital or analog are kept; any other
                    // indexed KRC signal is dropped.
                    if (!(indexedKrcSignal is IDigitalKrcSignal) &&
                        !(indexedKrcSignal is IAnalogKrcSignal))
                    {
                        continue;
                    }

                    // BitWidth and KrcStartIndex are narrowed to ushort, so they are expected to
                    // stay within 0 to 65535. PermitOverride is true for every record.
                    signalList.Add(new Signal
                    {
                        BitWidth = (ushort)ConnectionHelper.GetBitWidth(indexedKrcSignal),
                        Class = masterSlave,
                        IecType = indexedKrcSignal.DataType,
                        KrcStartIndex = (ushort)indexedKrcSignal.Index,
                        PermitOverride = true,
                        Type = ConversionHelper.GetIoCategory(indexedKrcSignal)
                    });
                }
            }

            // Sorts by the IoCategory enum's order and then by ascending start index; for example,
            // two records of the same category with indices 5 and 2 end up as 2 then 5. List.Sort
            // is not stable, so fully equal records may swap places.
            signalList.Sort(
                (x, y) =>
                {
                    if (x.Type.CompareTo(y.Type) != 0)
                    {
                        return x.Type.CompareTo(y.Type);
                    }

                    return x.KrcStartIndex.CompareTo(y.KrcStartIndex);
                });

            return signalList;
        }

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
            writer.WriteStartElement("Signal");

            writer.WriteStartAttribute("type");
            // Maps the category to its KRC system variable name; any category without a case is
            // written as "UNKNOWN".
            switch (this.Type)
            {
                case IoCategory.AnalogInput:
                    writer.WriteValue("$ANIN");
                    break;

                case IoCategory.AnalogOutput:
                    writer.WriteValue("$ANOUT");
                    break;

                case IoCategory.DigitalInput:
                    writer.WriteValue("$IN");
                    break;

                case IoCategory.DigitalOutput:
                    writer.WriteValue("$OUT");
                    break;

                default:
                    writer.WriteValue("UNKNOWN");
                    break;
            }

            writer.WriteEndAttribute();

            writer.WriteStartAttribute("krcStartIndex");
            writer.WriteValue(this.KrcStartIndex);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("bitWidth");
            writer.WriteValue(this.BitWidth);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("class");
            // The enum name is upper-cased, so Master becomes "MASTER" and Slave becomes "SLAVE".
            writer.WriteValue(this.Class.ToString().ToUpperInvariant());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("iecType");
            writer.WriteValue(this.IecType.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("permitOverride");
            // XmlWriter writes a bool as "true" or "false".
            writer.WriteValue(this.PermitOverride);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }

        #endregion
    }
}
