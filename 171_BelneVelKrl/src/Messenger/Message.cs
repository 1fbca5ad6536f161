/*
 * Holds one diagnostic with its severity, text and source position, and derives from these a
 * marker length for the offending token and a shortened file name for display.
 */
using System;
using System.Diagnostics;

namespace BelneVel.Krl.Messenger
{
    [DebuggerDisplay( "{Text} (l: {Line}, c: {Column})" )]
    public class Message
    {
        public SeverityStates Severity { get; set; }
        public string Text { get; set; }

        public String File { get; set; }

        public uint Line { get; set; }

        public uint Column { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// Marker length is 1 when there is no token or for &lt;NoToken&gt;. For tokens ending in
        /// &lt;NEWLINE&gt; or &lt;EOF&gt;, the suffix and two or one more characters are left out,
        /// so "ab&lt;EOF&gt;" gives 7 - 5 - 1 = 1.
        /// </summary>
        public int MakerLength
        {
            get
            {
                if( String.IsNullOrEmpty( Token ) )
                {
                    return 1;
                }

                if( Token.EndsWith( "<NEWLINE>", StringComparison.OrdinalIgnoreCase ) )
                {
                    return Token.Length - ( "<NEWLINE>".Length ) - 2;
                }

                if( Token.EndsWith( "<EOF>", StringComparison.OrdinalIgnoreCase ) )
                {
                    return Token.Length - "<EOF>".Length - 1;
                }

                if( Token.Equals( "<NoToken>", StringComparison.OrdinalIgnoreCase ) )
                {
                    return 1;
                }

                return Token.Length;
            }
        }

        /// <summary>
        /// Keeps only the last 20 characters, after "...", when the path is longer than 20.
        /// </summary>
        public string FileTrimmed
        {
            get
            {
                if( File.Length <= 20 )
                {
                    return File;
                }

                return string.Format( "...{0}", File.Substring( File.Length - 20 ) );
            }
        }
    }
}
