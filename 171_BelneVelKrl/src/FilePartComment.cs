/*
 * Writes a whole-line KRL comment as a semicolon followed by the comment text.
 */
using System;
using System.Linq;
using System.Text;


namespace BelneVel.Krl
{
    public class FilePartComment : FilePart, ICommentedItem
    {
        #region Properties (1)

        public string Comment { get; set; }

        #endregion Properties

        #region Methods (1)

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            StringBuilder sb = new StringBuilder();
            // A null Comment writes nothing at all, while an empty one still writes a lone
            // semicolon.
            if (Comment != null)
            {
                sb.Append(";");
                sb.Append(Comment);
            }
            return sb.ToString();
        }

        #endregion Methods
    }
}
