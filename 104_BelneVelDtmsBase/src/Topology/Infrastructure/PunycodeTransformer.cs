/*
 * Checks, encodes and decodes station names through one shared IdnMapping with its default
 * settings; the Unicode test alone works on the characters directly.
 */
using System;
using System.Globalization;
using System.Linq;
using BelneVel.Dtms.Base.Topology.Interfaces;

namespace BelneVel.Dtms.Base.Topology.Infrastructure
{
    /// <summary>
    /// Converts station names between their Unicode form and the ASCII (Punycode, IDNA) form the devices store.
    /// </summary>
    public class PunycodeTransformer : IPunycodeTransformer
    {
        private readonly IdnMapping idnMapping = new IdnMapping();

        /// <inheritdoc />
        public bool ContainsUnicodeCharacter(string input)
        {
            // A char above 127 is outside ASCII, so "straße" gives true and "plc-1" false; null
            // counts as having none.
            return input != null && input.Any(c => c > 127);
        }

        /// <inheritdoc />
        public bool AllowedEncoding(string unicodeString)
        {
            // The encoding itself is the check: its result is discarded, and the ArgumentException
            // GetAscii throws for a name it cannot map becomes false.
            try
            {
                this.idnMapping.GetAscii(unicodeString);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <inheritdoc />
        public string DecodingAsciiToUnicode(string asciiString)
        {
            return this.idnMapping.GetUnicode(asciiString);
        }

        /// <inheritdoc />
        public string EncodingUnicodeToAscii(string unicodeString)
        {
            return this.idnMapping.GetAscii(unicodeString);
        }
    }
}
