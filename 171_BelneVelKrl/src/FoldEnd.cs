using System;
using System.Linq;
using System.Text;


namespace BelneVel.Krl
{
    /// <summary>
    /// Path names of sub-programs in KRL program are shown as a collapsible object structure, referred to as "folded sections".
    /// The corresponding codes are added to the robot program as comments.
    /// Folded sections can be opened in the editor by clicking on the FOLD/ENDFOLD header.
    /// KRL syntax expects a String constant as optional value.
    /// </summary>
    public class FoldEnd : Statement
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
            sb.Append(";ENDFOLD");
            // The label is optional; without one the output is just ";ENDFOLD" with no trailing
            // space.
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
