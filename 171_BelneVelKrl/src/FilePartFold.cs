/*
 * Writes a ;FOLD marker at file part level, with Value as an alias for Comment.
 */
using System;


namespace BelneVel.Krl
{
    public class FilePartFold : FilePart, ICommentedItem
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
            // Unlike Fold, the space is always written, so a null or empty Value gives ";FOLD ".
            return string.Format(";FOLD {0}", Value);
        }

        #endregion Methods
    }
}
