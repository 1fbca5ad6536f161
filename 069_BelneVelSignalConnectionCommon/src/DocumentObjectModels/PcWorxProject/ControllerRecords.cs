/*
 * Wraps a list of controller records, writing each record as a CRPara element and computing the
 * CRCnt attribute from the list size.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace BelneVel.SignalConnection.Common.DocumentObjectModels.PcWorxProject
{
    [CLSCompliant(false)]
    public class ControllerRecords
    {
        [XmlElement("CRPara")]
        public Collection<ControllerRecord> Content
        {
            get { return content; }
        }

        [XmlAttribute("CRCnt")]
        public int Count
        {
            get { return content.Count; }
            // Ignores incoming values, so a CRCnt read from XML is dropped and the next write
            // recomputes it from Content.
            set { }
        }

        private Collection<ControllerRecord> content = new Collection<ControllerRecord>();
    }
}
