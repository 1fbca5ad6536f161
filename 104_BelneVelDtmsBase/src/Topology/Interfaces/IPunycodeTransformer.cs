/*
 * Converts names between Unicode and their ASCII Punycode form, detects Unicode characters, and
 * checks whether a string's encoding is allowed.
 */
namespace BelneVel.Dtms.Base.Topology.Interfaces
{
    public interface IPunycodeTransformer
    {
        bool ContainsUnicodeCharacter(string input);

        bool AllowedEncoding(string unicodeString);

        string DecodingAsciiToUnicode(string asciiString);

        string EncodingUnicodeToAscii(string unicodeString);
    }
}
