/*
 * Represents an ;ENDFOLD marker inside a declaration section and writes it back out as KRL,
 * ignoring the version and indentation arguments.
 */
using System;
using System.Linq;
using System.Text;


namespace BelneVel.Krl
{
    public class DeclarationFoldEnd : Declaration
    {
        #region Properties (1)

        /// <summary>
        /// Value shares its storage with the inherited Comment, so setting either one changes the
        /// other.
        /// </summary>
        public string Value
        {
            get { return Comment; }
            set { Comment = value; }
        }

        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(";ENDFOLD");
            // An empty or null Value writes a bare ";ENDFOLD" with no trailing space.
            if (!string.IsNullOrEmpty(Value))
            {
                sb.Append(" ");
                sb.Append(Value);
            }
            return sb.ToString();
        }

        #endregion Methods
    }
}
