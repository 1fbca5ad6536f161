/*
 * Maps a signal direction and bit position to a signal code by looking it up in an XML table
 * embedded in the assembly. The table is read on the first lookup. Each SignalDescription element
 * gives the direction (IOType), the Byte and Bit attributes and the Code that is returned. Byte
 * and bit are folded into one bit offset before they are compared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using BelneVel.Dtms.Common.Xml;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Profinet.SignalNameProvider
{
    public class ProfinetSignalNameProvider : IProfinetSignalNameProvider
    {
        /// <summary>
        /// Returns null when no entry matches, because the default struct has a null Code; two
        /// entries with the same direction and offset make SingleOrDefault throw.
        /// </summary>
        public string GetSignalName(FDTDataTypesSchema.signalType signalType, long totalBitOffset)
        {
            return SignalDescriptions.SingleOrDefault(d =>
                    d.SignalType == signalType && d.TotalBitOffset == totalBitOffset).Code;
        }

        private struct ProfinetSignalDescription
        {
            #region Constructor

            public ProfinetSignalDescription(FDTDataTypesSchema.signalType signalType, long totalBitOffset, string code)
            {
                SignalType = signalType;
                TotalBitOffset = totalBitOffset;
                Code = code;
            }

            #endregion

            #region Fields

            public readonly string Code;
            public readonly FDTDataTypesSchema.signalType SignalType;
            public readonly long TotalBitOffset;

            #endregion
        }

        /// <summary>
        /// Holds a deferred LINQ query, so the XML document is loaded only once, but each
        /// enumeration reads the attributes again and builds new descriptions.
        /// </summary>
        private IEnumerable<ProfinetSignalDescription> signalDescriptions;

        private IEnumerable<ProfinetSignalDescription> SignalDescriptions
        {
            get { return signalDescriptions ?? (signalDescriptions = GetSignalDescriptions()); }
        }

        private static IEnumerable<ProfinetSignalDescription> GetSignalDescriptions()
        {
            XDocument docSignalNames;

            XmlReader reader =
                XmlReader.Create(Assembly.GetExecutingAssembly().GetManifestResourceStream("BelneVel.Dtms.Profinet.Resources.SignalDescriptions.xml"));
            docSignalNames = XDocument.Load(reader);

            return from n in docSignalNames.Root.Elements("SignalDescription")
                   select new ProfinetSignalDescription(GetValue<FDTDataTypesSchema.signalType>(n, "IOType"),
                       GetTotalBitOffset(GetValue<long>(n, "Byte"), GetValue<byte>(n, "Bit")),
                       n.Attribute("Code").Value);
        }

        /// <summary>
        /// Combines byte and bit into a count of bits from the start of the data; for example Byte
        /// 2 and Bit 3 give 2*8+3 = 19. A negative or too large byte offset, or a bit above 7, is
        /// rejected.
        /// </summary>
        private static long GetTotalBitOffset(long byteOffset, byte bitOffset)
        {
            if ((byteOffset < 0) || (byteOffset >= 1152921504606846975L))
            {
                throw new ArgumentOutOfRangeException("byteOffset");
            }

            if (bitOffset > 7)
            {
                throw new ArgumentOutOfRangeException("bitOffset");
            }

            return (byteOffset * 8) + bitOffset;
        }

        /// <summary>
        /// Enum types are parsed from the attribute text ignoring case; other types are converted
        /// from the text with the invariant culture. A missing attribute throws when .Value is
        /// read.
        /// </summary>
        private static T GetValue<T>(XElement element, string attributeName) where T : struct, IConvertible
        {
            string value = element.Attribute(attributeName).Value;

            object objectValue = value;

            if (typeof(T).IsEnum)
            {
                objectValue = Enum.Parse(typeof(T), value, true);
            }

            return (T)Convert.ChangeType(objectValue, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
