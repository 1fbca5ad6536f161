using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents the END keyword.
    /// </summary>
    /// <example>
    ///     <![CDATA[
    /// DEF MyProgram ( )
    ///   <...>
    /// END
    /// ]]>
    ///     The word "END" (the last line of the program code) is represented by an
    ///     instance of this class. But this is only true for KRL programs. For KRL
    ///     functions, the ENDFCT keyword is represented by an instance of this class.
    /// </example>
    internal class End : KrlElement, IKrlEnd
    {
        /// <summary>
        ///     Returns or sets a comment at the end of the line.
        /// </summary>
        /// <value>
        ///     The comment at the end of the line.
        /// </value>
        public string Comment { get; set; }

        /// <summary>
        ///     Returns a comment at the end of the line.
        /// </summary>
        /// <value>
        ///     The comment at the end of the line.
        /// </value>
        public IKrlComment CommentElement { get; set; }

        /// <summary>
        ///     Returns the parent function.
        /// </summary>
        /// <value>
        ///     The parent function.
        /// </value>
        /// <returns>
        ///     The parent function.
        /// </returns>
        public Function Function { get; internal set; }

        /// <summary>
        /// Only positions are copied; Comment, CommentElement and Function stay unset, and ToKrl
        /// needs Function.
        /// </summary>
        public override object Clone()
        {
            return new End
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
        }

        /// <summary>
        /// Writes END for programs and ENDFCT for functions; Function must be set or this throws.
        /// </summary>
        public override string ToKrl(IFormatterContext context)
        {
            var buffer = new StringBuilder(Function.IsProgram
                                     ? "END"
                                     : "ENDFCT");
            AppendCommentIfExisting(buffer);

            return buffer.ToString();
        }
    }
}
