/*
 * Holds one interpreter message and builds its display text by putting the parameter values into
 * the &1 to &3 placeholders of Text.
 */
using System.Diagnostics;
using System.Linq;
using System.Globalization;

namespace BelneVel.KrlInterpreter
{
    [DebuggerDisplay("[{" + nameof(Type) + "}] {" + nameof(Number) + "}: {" + nameof(Text) + "}")]
    public class KrlMessage
    {
        /// <summary>
        /// Computed on first read and then cached, so later changes to Text or Parameters do not
        /// change it. Parameters must be set by that first read.
        /// </summary>
        public string FormattedText => formattedText ?? (formattedText = GetFormattedMessage());
        
        private string GetFormattedMessage()
        {
            // Doubles use the invariant culture, so 1.5 stays "1.5" whatever the current culture
            // is. Other values pass through for string.Format to convert.
            object GetArgumentAsString(MessageParameter parameter)
            {
                switch (parameter.Value)
                {
                    case double value:
                        return value.ToString(NumberFormatInfo.InvariantInfo);
                    default:
                        return parameter.Value;
                };
            }
            
            // Example: Text "Axis &1 at &2" with parameters 3 and 1.5 gives "Axis 3 at 1.5".
            // Placeholders above &3 stay as written.
            return string.Format(Text.Replace("&1", "{0}").Replace("&2", "{1}").Replace("&3", "{2}"), Parameters.Select(GetArgumentAsString).ToArray());
        }

        public string Module { get; set; }
        public int Number { get; set; }
        public MessageOptions Options { get; set; }
        public MessageParameter[] Parameters { get; set; }
        public string Text { get; set; }
        public MessageType Type { get; set; }
        internal int Handle { get; set; }

        private string formattedText;
    }
}
