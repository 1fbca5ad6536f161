/*
 * Writes protocol entries to an XML file. Each entry is wrapped and given its localized text, then
 * all are gathered into an ExtendedProtocolBufferPersistence and serialized in one pass.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using BelneVel.SafetyConfig.Common;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.SafetyConfig.XmlExport
{
    public static class LogExporter
    {
        public static void ExportXml(string filePath, IEnumerable<IProtocolEntry> changeLogEntries)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            if (changeLogEntries == null)
            {
                throw new ArgumentNullException("changeLogEntries");
            }

            // Select is lazy, so wrapping and localizing happen when the persistence constructor
            // copies the sequence.
            var extendedLogEntries = changeLogEntries.Select(cle => ExtendedProtocolEntry.Extend(cle).WithLocalizedMessageText());
            var xmlPersistence = new ExtendedProtocolBufferPersistence(extendedLogEntries);
            var serializer = new XmlSerializer(xmlPersistence.GetType());
            // FileMode.Create replaces any existing file at the path.
            using (var fs = new FileStream(filePath, FileMode.Create))
            {
                serializer.Serialize(fs, xmlPersistence);
            }
        }
    }
}
