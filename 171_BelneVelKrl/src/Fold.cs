/*
 * Writes a ;FOLD marker as a statement inside a routine body, storing Value in the inherited
 * Comment.
 */
using System;
using System.Linq;
using System.Text;


namespace BelneVel.Krl
{
    public class Fold : Statement
    {
        #region Properties (1)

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
            sb.Append(";FOLD");
            // The space and the text are added only for a non-empty Value, so an empty one gives
            // just ";FOLD".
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
