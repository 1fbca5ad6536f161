/*
 * Builds the list of Bus entries for the Stream section from the process-data segments and writes
 * each one as an empty Bus element carrying its instance name. Create is the only factory, and
 * reading XML is not supported.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Applications;

namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.KrcIo.KrcIo1
{
    public class Bus : IXmlSerializable
    {
        #region Constructors and Destructors

        public Bus(string busInstanceName)
        {
            BusInstanceName = busInstanceName;
        }

        #endregion

        #region Public Properties

        public string BusInstanceName { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Keeps segments whose DriverName is exactly "PNIODriver" or "EIPIODriver" and removes
        /// duplicate BusInstanceName values. For segments A(PNIODriver, bus1), B(EIPIODriver, bus1)
        /// and C(other, bus2), the result is one Bus named bus1. No matching segments gives an
        /// empty list.
        /// </summary>
        public static List<Bus> Create(ProcessData processData)
        {
            List<Bus> result = new List<Bus>();
            List<string> nameOfBusses = new List<string>();

            foreach (Segment segment in processData.Segments)
            {
                string driverName = segment.DriverName;

                if (driverName == "PNIODriver" || driverName == "EIPIODriver")
                {
                    // The check-then-add on a List keeps first-seen order, which becomes the order
                    // of the Bus elements in the output.
                    if (nameOfBusses.Contains(segment.BusInstanceName) == false)
                    {
                        nameOfBusses.Add(segment.BusInstanceName);
                    }
                }
            }

            foreach (string busInstanceName in nameOfBusses)
            {
                result.Add(new Bus(busInstanceName));
            }

            return result;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Bus");

            writer.WriteStartAttribute("busInstanceName");
            writer.WriteValue(BusInstanceName);
            writer.WriteEndAttribute();

            writer.WriteEndElement();
        }

        #endregion
    }
}
