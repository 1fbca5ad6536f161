/*
 * A Uri with a fixed texteditorjump scheme that carries a position in a text editor, either as
 * offset and length or as line and column, plus an optional archive folder path. Each constructor
 * sets both caret offsets to -1, and the constructor taking a path, line and column sets Offset to
 * -1 as well. MakeReplaceUri copies the position into a new instance marked for replacing the
 * range with the given text.
 */
using System;

namespace BelneVel.AtomsServices.Interfaces.TextEditor
{
    public class TextEditorJumpUri : Uri
    {
        /// <summary>
        /// Line and Column stay at their default 0 here, which reads as the first line and column
        /// because both are zero based.
        /// </summary>
        public TextEditorJumpUri(Int32 offset, Int32 length) : base("texteditorjump://TextEditor")
        {
            Offset = offset;
            Length = length;
            CarretOffset = -1;
            RelativeCarretOffset = -1;
        }

        /// <summary>
        /// Unlike the constructor taking a path, line and column, this one keeps the given offset
        /// alongside line and column.
        /// </summary>
        public TextEditorJumpUri(Int32 offset, Int32 length, Int32 line, Int32 column)
            : base("texteditorjump://TextEditor")
        {
            Offset = offset;
            Length = length;
            Line = line;
            Column = column;
            CarretOffset = -1;
            RelativeCarretOffset = -1;
        }

        public TextEditorJumpUri(String archiveFolderPath, Int32 offset, Int32 length)
            : base("texteditorjump://TextEditor")
        {
            ArchiveFolderPath = archiveFolderPath;
            Offset = offset;
            Length = length;
            CarretOffset = -1;
            RelativeCarretOffset = -1;
        }

        /// <summary>
        /// Arguments come as line, column, then length, unlike the offset constructor's offset,
        /// then length; Offset is -1 here, while the constructors without line and column leave
        /// Line and Column at 0.
        /// </summary>
        public TextEditorJumpUri(String archiveFolderPath, Int32 line, Int32 colum, int length)
            : base("texteditorjump://TextEditor")
        {
            ArchiveFolderPath = archiveFolderPath;
            Length = length;
            Line = line;
            Column = colum;
            Offset = -1;
            CarretOffset = -1;
            RelativeCarretOffset = -1;
        }

        public String ArchiveFolderPath { get; set; }

        public Int32 Length { get; set; }

        /// <summary>
        /// Gets or sets the Line number.
        /// </summary>
        ///<comments>Line numbers are zero based.</comments>
        public Int32 Line { get; set; }

        /// <summary>
        /// Gets or sets the Column number.
        /// </summary>
        ///<comments>Column numbers are zero based.</comments>
        public Int32 Column { get; set; }

        /// <summary>
        /// Gets or sets the text offset.
        /// </summary>
        ///<comments>Text offsets are zero based.</comments>
        public Int32 Offset { get; set; }

        public Int32 CarretOffset { get; set; }

        public String ReplaceText { get; set; }

        public Boolean Replace { get; set; }

        public Int32 RelativeCarretOffset { get; set; }

        /// <summary>
        /// The copy keeps Offset, Length, Line, Column, the caret offsets and the archive path.
        /// </summary>
        public TextEditorJumpUri MakeReplaceUri(String replaceText)
        {
            // Built through the offset constructor, so the copy starts with caret offsets of -1,
            // which the initializer then overwrites with this instance's values; Length is
            // assigned again with the same value.
            var replaceUri = new TextEditorJumpUri(Offset, Length)
            {
                Length = Length,
                Line = Line,
                Column = Column,
                Replace = true,
                ReplaceText = replaceText,
                CarretOffset = CarretOffset,
                ArchiveFolderPath = ArchiveFolderPath,
                RelativeCarretOffset = RelativeCarretOffset
            };
            return replaceUri;
        }

        public override String ToString()
        {
            // Appends the archive path right after the base Uri text with no separator; offsets,
            // length, line and column are not part of the result, so two URIs for different ranges
            // in one folder print the same.
            return string.Format("{0}{1}", base.ToString(), ArchiveFolderPath);
        }
    }
}
