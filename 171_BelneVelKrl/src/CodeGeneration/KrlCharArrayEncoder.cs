using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration
{
    /// <summary>
    /// Converts KRL char array text between plain, 'H..' hex and 'B..' binary notation. A notation
    /// may mix formats, e.g. "'B01000011''T''H35'".
    /// </summary>
    internal class KrlCharArrayEncoder
    {
        public const int BinaryCharactersPerByte = 8;

        public const char BinaryPrefix = 'B';

        public const int BinarySystemBase = 2;

        public const int HexCharactersPerByte = 2;

        public const char HexPrefix = 'H';

        public const int HexSystemBase = 16;

        private readonly string value;

        public KrlCharArrayEncoder( string value )
        {
            this.value = value;
        }

        /// <summary>
        ///     Gets the number of chars needed to represent this char array.
        /// </summary>
        public decimal CharCount => this.GetKrlCharClasses().Count();

        /// <summary>
        ///     Gets the number of characters that are represented by the given krl array string
        /// </summary>
        /// <param name="krlCharacters">A krl character array string</param>
        /// <returns>The number of characters contained in the string</returns>
        public static int GetKrlCharacterCount( string krlCharacters )
        {
            // Null and empty both count as zero characters.
            if( string.IsNullOrEmpty( krlCharacters ) )
            {
                return 0;
            }

            return ParseByteMixedFormat( krlCharacters ).Length;
        }

        /// <summary>
        ///     Gets the numeric value of a character list. This may be a mixed format (e.q. "'B01001110''B01000011''T''4'")
        /// </summary>
        /// <param name="krlByteString">The krl character number string</param>
        /// <returns>The character string hold by the variable in its initialization</returns>
        public static string ParseByteMixedFormat( string krlByteString )
        {
            // Each piece is decoded on its own, so the formats can be mixed freely in one string.
            IEnumerable<string> splittedCharacters = SplitByKrlCharacterFormat( krlByteString );
            StringBuilder charStringBuilder = new StringBuilder();

            foreach( string characters in splittedCharacters )
            {
                KrlCharFormat format;
                charStringBuilder.Append( ParseCharactersOfOneFormat( characters, out format ) );
            }

            return charStringBuilder.ToString();
        }

        /// <summary>
        ///     Gets the numeric character value from the given krl character notation.
        ///     Only one format (ascii, hexadecimal, binary) is allowed. For mixed format use ParseMixedFormat.
        /// </summary>
        /// <param name="krlCharacterString">
        ///     The krl character format string in one of the three formats (ascii, hexadecimal or
        ///     binary)
        /// </param>
        /// <param name="characterFormat">The character format detected by this method</param>
        /// <returns>The character string hold by the variable in its initialization</returns>
        public static string ParseCharactersOfOneFormat( string krlCharacterString, out KrlCharFormat characterFormat )
        {
            string characterString = krlCharacterString;

            // Throws FormatException before decoding when the quotes or the H/B prefix are
            // malformed.
            ValidateSingleFormat( characterString );

            characterFormat = GetCharacterFormat( krlCharacterString );

            // Plain text passes through unchanged, quotes included.
            string result = krlCharacterString;

            switch( characterFormat )
            {
                case KrlCharFormat.KrlBinary:
                    result = ParseBytes( characterString, BinaryCharactersPerByte, BinarySystemBase );
                    break;

                case KrlCharFormat.KrlHexadecimal:
                    result = ParseBytes( characterString, HexCharactersPerByte, HexSystemBase );
                    break;
            }

            return result;
        }

        /// <summary>
        ///     Splits the given krl character string by its different formats (hex, binary, ...) e.g.
        ///     "'B00110101''B00110101''T''H35'" ==> { "'B00110101'", "'B00110101'", "'T'", "'H35'" }
        /// </summary>
        /// <param name="krlByteString">A krl character string containing characters in different formats.</param>
        /// <returns>List of krl character strings of one format each.</returns>
        public static IEnumerable<string> SplitByKrlCharacterFormat( string krlByteString )
        {
            List<string> result = new List<string>();

            if( string.IsNullOrEmpty( krlByteString ) )
            {
                return result;
            }

            string remainingString = krlByteString;

            // The search starts at index 1 so that the opening quote of a quoted piece is not
            // taken as its end.
            int i = remainingString.IndexOf( "'", 1, StringComparison.Ordinal );

            while( i != -1 )
            {
                int j = i;

                // For a quoted piece the closing quote is included. For unquoted text the piece
                // stops just before the next quote. Examples: "'T''H35'" gives "'T'" then "'H35'";
                // "AB'H35'" gives "AB" then "'H35'".
                if( remainingString[ 0 ] == '\'' )
                {
                    j = i + 1;
                }

                string temp = remainingString.Substring( 0, j );

                result.Add( temp );

                remainingString = remainingString.Substring( j );

                // whenever there are no remaining characters (because the given krl string is only
                // one format) there is no valid ' in the remaining string
                if( string.IsNullOrEmpty( remainingString ) )
                {
                    break;
                }

                i = remainingString.IndexOf( "'", 1, StringComparison.Ordinal );
            }

            // Text after the last quote is kept as a final piece.
            if( !string.IsNullOrEmpty( remainingString ) )
            {
                result.Add( remainingString );
            }

            return result;
        }

        /// <summary>
        /// Re-encodes each character in the format it was parsed from.
        /// </summary>
        public string GetAutomaticString()
        {
            StringBuilder builder = new StringBuilder();

            foreach( KrlCharClass kc in GetKrlCharClasses( string.Empty ) )
            {
                builder.Append( kc.GetString() );
            }

            return builder.ToString();
        }

        /// <summary>
        /// Gives one KrlCharClass per decoded character, each keeping the format of the piece it
        /// came from.
        /// </summary>
        public List<KrlCharClass> GetKrlCharClasses( string variableName )
        {
            List<KrlCharClass> result = new List<KrlCharClass>();

            IEnumerable<string> splittedCharacters = SplitByKrlCharacterFormat( this.value );

            foreach( string characters in splittedCharacters )
            {
                KrlCharFormat format;

                string parsedCharacters = ParseCharactersOfOneFormat( characters, out format );

                foreach( char c in parsedCharacters.ToCharArray() )
                {
                    result.Add( new KrlCharClass( variableName, c, format ) );
                }
            }

            return result;
        }

        public IList<KrlCharClass> GetKrlCharClasses()
        {
            return GetKrlCharClasses( string.Empty );
        }

        /// <summary>
        /// Binary and hex output encode the raw value, not the decoded characters. Any other format
        /// falls back to the format of each character.
        /// </summary>
        public string GetString( KrlCharFormat desiredFormat )
        {
            switch( desiredFormat )
            {
                case KrlCharFormat.String:
                    return GetCharacters();
                case KrlCharFormat.KrlBinary:
                    return GenerateKrlNumber( BinaryPrefix, BinarySystemBase, BinaryCharactersPerByte );
                case KrlCharFormat.KrlHexadecimal:
                    return GenerateKrlNumber( HexPrefix, HexSystemBase, HexCharactersPerByte );
                default:
                    return GetAutomaticString();
            }
        }

        private static KrlCharFormat GetCharacterFormat( string krlArrayInitString )
        {
            if( string.IsNullOrEmpty( krlArrayInitString ) )
            {
                return KrlCharFormat.String;
            }

            // Prefix tests ignore case, so 'b..' and 'h..' are accepted. A prefix without a
            // closing quote is treated as plain text.
            if( krlArrayInitString.StartsWith( "'B", StringComparison.OrdinalIgnoreCase )
                && krlArrayInitString.EndsWith( "'" ) )
            {
                return KrlCharFormat.KrlBinary;
            }

            if( krlArrayInitString.StartsWith( "'H", StringComparison.OrdinalIgnoreCase )
                && krlArrayInitString.EndsWith( "'" ) )
            {
                return KrlCharFormat.KrlHexadecimal;
            }

            return KrlCharFormat.String;
        }

        /// <summary>
        /// Compares single characters by ordinal value, ignoring case.
        /// </summary>
        private static bool IsEqualIgnoreCase( char a, char b )
        {
            string aStr = a.ToString( CultureInfo.InvariantCulture );
            string bStr = b.ToString( CultureInfo.InvariantCulture );

            return aStr.Equals( bStr, StringComparison.OrdinalIgnoreCase );
        }

        #region Parsing private methods

        private static string ParseBytes( string value, int digitsPerByte, int digitSystemBase )
        {
            // Removes the opening quote and the prefix letter; the Trim then removes the closing
            // quote.
            string allBytesString = value.Substring( 2 );

            // Hex and Binary contain two formats " format ( ') and binary prefix (H or B)
            // so we remove them here
            allBytesString = allBytesString.Trim( '\'' );

            // Short digit groups are left-padded to whole bytes. Example: "'B101'" becomes
            // "00000101", which is byte 5.
            int remainder = allBytesString.Length % digitsPerByte;

            if( remainder != 0 )
            {
                allBytesString = allBytesString.PadLeft( allBytesString.Length + ( digitsPerByte - remainder ), '0' );
            }

            StringBuilder resultBuilder = new StringBuilder();

            while( allBytesString.Length != 0 )
            {
                // Convert.ToByte throws FormatException on a digit that is invalid in the base.
                byte currentParsedByte = Convert.ToByte( allBytesString.Substring( 0, digitsPerByte ), digitSystemBase );

                resultBuilder.Append( (char)currentParsedByte );

                allBytesString = allBytesString.Substring( digitsPerByte );
            }

            return resultBuilder.ToString();
        }

        private static void ValidateSingleFormat( string str )
        {
            // Text without a quote is plain text and is not checked.
            if( str.Contains( "'" ) )
            {
                if( !str.StartsWith( "'" ) ||
                    !str.EndsWith( "'" ) ||
                    str.Count( c => c == '\'' ) != 2 )
                {
                    throw new FormatException(
                        "The character number declaration has to contain exactly two \"'\". One at the at beginning and one at the end." );
                }

                // The second character must be B or H in either case, so "'T'" throws here.
                if( str.Length >= 2 && !IsEqualIgnoreCase( 'B', str[ 1 ] ) && !IsEqualIgnoreCase( 'H', str[ 1 ] ) )
                {
                    throw new FormatException(
                        $"The character number declaration does not contain an indicator for hex ('{'H'}') or binary ('{'B'}') encoding." );
                }
            }
        }

        #endregion Parsing private methods

        #region Code generation private methods

        /// <summary>
        /// Each character is cast to byte, so only its low 8 bits are encoded. Example: character
        /// code 5 gives "'B00000101'" or "'H05'".
        /// </summary>
        private string GenerateKrlNumber( char basePrefix, int systemBase, int charactersPerByte )
        {
            StringBuilder resultBuilder = new StringBuilder();
            string allValuesAsString = this.value;

            for( int i = 0; i < allValuesAsString.Length; i++ )
            {
                string ithByteString =
                    Convert.ToString( (byte)allValuesAsString[ i ], systemBase ).PadLeft( charactersPerByte, '0' );

                // Hex digits are upper-cased to match the prefixes written here.
                resultBuilder.Append( $"'{basePrefix}{ithByteString.ToUpper()}'" );
            }

            return resultBuilder.ToString();
        }

        private string GetCharacters()
        {
            StringBuilder builder = new StringBuilder();

            foreach( KrlCharClass kc in GetKrlCharClasses() )
            {
                builder.Append( kc.Value );
            }

            return builder.ToString();
        }

        #endregion Code generation private methods
    }
}
