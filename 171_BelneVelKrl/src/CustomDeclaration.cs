using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace BelneVel.Krl
{
    /// <summary>
    ///     Specifies a construct in a Declaration section that is not recognized.
    /// </summary>
    public class CustomDeclaration : Declaration
    {
        /// <summary>
        ///     Gets or sets the string that was stored for later output.
        /// </summary>
        /// <value>The string that was stored for later output.</value>
        public string CustomString { get; set; }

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
            // The stored text is written back line by line, each line with the current
            // indentation, so multi-line declarations keep their shape.
            var stringBuilder = new StringBuilder();
            var reader = new StringReader(CustomString);
            string currentLine;
            // ReadLine strips line endings, and every line, including the last, gets a new one.
            while ((currentLine = reader.ReadLine()) != null)
            {
                stringBuilder.Append(indentationCounter.GetIndentation());
                stringBuilder.AppendLine(currentLine);
            }
            AppendCommentIfExisting(stringBuilder);
            return stringBuilder.ToString();
        }
    }
}
