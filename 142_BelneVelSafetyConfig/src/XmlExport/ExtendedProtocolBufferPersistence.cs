/*
 * Holds the change log entries as the root object that LogExporter serializes, written as a
 * SafetyChangeLog element with one ProtocolEntry item per entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using System.Collections.ObjectModel;

namespace BelneVel.SafetyConfig.XmlExport
{
    [XmlRoot("SafetyChangeLog")]
    public class ExtendedProtocolBufferPersistence
    {
        public ExtendedProtocolBufferPersistence(IEnumerable<ExtendedProtocolEntry> extendedLogEntries)
        {
            // Copies the given sequence into a new collection, so it is enumerated once, here.
            Entries = new ObservableCollection<ExtendedProtocolEntry>(extendedLogEntries);
        }

        private ExtendedProtocolBufferPersistence()
        {
        }

        [XmlArrayItem("ProtocolEntry")]
        public ObservableCollection<ExtendedProtocolEntry> Entries { get; }
    }
}
