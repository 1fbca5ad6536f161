/*
 * Writes an ;ENDFOLD marker at file part level, with Value as an alias for Comment.
 */
using System;


namespace BelneVel.Krl
{
    public class FilePartFoldEnd : FilePart, ICommentedItem
    {
        #region Properties (3)

        public string Value
        {
            get
            {
                return Comment;
            }
            set
            {
                Comment = value;
            }
        }

        public string Comment { get; set; }

        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            // Unlike FoldEnd, the space is always written, so a null or empty Value gives
            // ";ENDFOLD ".
            return string.Format(";ENDFOLD {0}", Value);
        }

        #endregion Methods
    }
}
