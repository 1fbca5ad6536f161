using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.Common.KrcSpecific;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.FdtSignals.FdtSignals1
{
    /// <summary>
    /// FdtSignal element defines the dependency to KRC signal of an FDT signal.
    /// </summary>
    internal class FdtSignal : IXmlSerializable
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FdtSignal"/> class.
        /// </summary>
        /// <param name="context">XML generation context</param>
        /// <param name="signal">FDT signal value and its KRC reference</param>
        internal FdtSignal(IXmlGenerationContext context, IFdtSignal signal)
        {
            // The address comes from the context, not from the signal. The driver name is two
            // owner levels up: the address belongs to a bus instance, and that instance belongs to
            // a driver.
            IBusAddress busAddress = context.GetAddress(signal);

            // Driver and Instance, together with BitOffset, are the sort keys used by
            // FdtSignalComparer.
            this.Driver = busAddress.Owner.Owner.Name;
            this.Instance = busAddress.Owner.Name;
            // BitOffset is a bit position, not a byte position. Swap.Create shifts the same
            // MemoryOffset right by 3 to get bytes, so bit offset 40 is byte 5.
            this.BitOffset = (uint)busAddress.MemoryOffset;
            this.BitLength = busAddress.BitLength;
            this.DeviceName = signal.DeviceName;
            this.Name = signal.Name;
            // DataType and Direction are written as the ToString text of their source values.
            this.DataType = signal.DataType.ToString();
            // Direction is taken from the bus address, not from the signal itself.
            this.Direction = busAddress.Direction.ToString();
            this.IsSafeSignal = signal.IsSafeSignal;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the name of the parent device.
        /// </summary>
        internal string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the name of the signal.
        /// </summary>
        internal string Name { get; set; }

        /// <summary>
        /// Gets or sets the name which identifis the bus driver uniquely
        /// ("rob" the default setup).
        /// </summary>
        internal string Driver { get; set; }

        /// <summary>
        /// Gets or sets bus instance which identifis the bus driver uniquely
        /// (in generaliPROFINET="iPROFINET1").
        /// </summary>
        internal string Instance { get; set; }

        /// <summary>
        /// Gets or sets the offset of the signal in bits within bus frame.
        /// </summary>
        internal uint BitOffset { get; set; }
        /// <summary>
        /// Gets or sets the length of the signal in bits.
        /// </summary>
        internal uint BitLength { get; set; }

        /// <summary>
        /// Gets or sets the data type of the signal.
        /// </summary>
        internal string DataType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether signal direction is input from field side point of view or output to field.
        /// </summary>
        internal string Direction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this FDT signal is safe signal or not.
        /// </summary>
        internal bool IsSafeSignal { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the XML schema.
        /// </summary>
        /// <returns>XML schema.</returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">Reader to read serilized object from</param>
        /// <exception cref="NotSupportedException">always thrown because not used</exception>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Write XML data to given XML <paramref name="writer"/>.
        /// </summary>
        /// <param name="writer">Xml writer used for serialization</param>
        /// <remarks>No validation against schema</remarks>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("FdtSignal");
            writer.WriteStartAttribute("Driver");
            writer.WriteValue(this.Driver);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("Instance");
            writer.WriteValue(this.Instance);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("BitOffset");
            writer.WriteValue(this.BitOffset);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("BitLength");
            writer.WriteValue(this.BitLength);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DeviceName");
            writer.WriteValue(this.DeviceName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("Name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("DataType");
            writer.WriteValue(this.DataType);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("Direction");
            writer.WriteValue(this.Direction);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("IsSafeSignal");
            // WriteValue(bool) writes the XML Schema form, so the text is "true" or "false" in
            // lower case.
            writer.WriteValue(this.IsSafeSignal);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Builds one FdtSignal for each IFdtSignal in context.AllSignals, sorted by driver,
        /// instance and bit offset. If there are no such signals, the list is empty.
        /// </summary>
        internal static List<FdtSignal> Create(IXmlGenerationContext context)
        {
            List<FdtSignal> signals = new List<FdtSignal>();
            foreach (var fdtSignal in context.AllSignals)
            {
                // AllSignals can hold entries that are not IFdtSignal. Those entries are skipped
                // and produce no element.
                var signal = fdtSignal as IFdtSignal;

                if (signal != null)
                {
                    signals.Add(new FdtSignal(context, signal));
                }
            }

            // List.Sort is not stable. Signals that share driver, instance and bit offset may come
            // out in any relative order.
            signals.Sort(new FdtSignalComparer());

            return signals;
        }
        #endregion
    }
}
