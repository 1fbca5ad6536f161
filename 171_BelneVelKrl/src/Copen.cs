using System;
using System.Text;
using System.Xml.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    ///     Defines a <see cref="Copen" />.
    /// </summary>
    public class Copen : Statement
    {
        /// <summary>
        /// ChannelName and Handle are placed directly after "(:" with no separator, so any ", "
        /// between them has to be part of one of the strings.
        /// </summary>
        public string ChannelName { get; set; }
        public string Handle { get; set; }

        #region Overrides of KrlElement

        /// <summary>
        ///     Returns the KRL representation of this <see cref="KrlElement" />.
        ///     Furthermore the <paramref name="indentationCounter" /> is incremented.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="indentationCounter">
        ///     A reference to the <see cref="IndentationCounter" />. This is required to ensure a proper
        ///     indentation in parallel blocks.
        /// </param>
        /// <returns></returns>
        public override string ToKrl(System.Version version, Serialization.IndentationCounter indentationCounter)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("COPEN");
            stringBuilder.Append("(:");
            stringBuilder.Append(this.ChannelName);
            // For example, the channel "SER_3" with the handle ", HANDLE" gives "COPEN(:SER_3,
            // HANDLE)".
            stringBuilder.Append(Handle);
            stringBuilder.Append(")");

            AppendCommentIfExisting(stringBuilder);
            return stringBuilder.ToString();
        }

        #endregion
    }
}
