/*
 * Places a comment token into the model according to its parent. In source and data files it
 * becomes a file part unless the last element ended on the same line, and in a source file it may
 * also attach to the end of a preceding function. For End and keyword-with-comment parents it sets
 * only the comment text. Fold ends are returned, and the other handled cases return null.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using System.Linq;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerComment : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Src)
            {
                Src src = parent as Src;

                FilePart itemFromTree = ModelTransformerNewline.GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);

                var last = src.LastOrDefault();
                if (last != null)
                {
                    if (last is Function)
                    {
                        var function = last as Function;
                        // A comment on the same line as a function's end goes onto that End; for
                        // example, a token at zero-based position 10 with 8 characters gets Column
                        // 11 and EndColumn 19.
                        if (function.End != null && function.EndLine == tree.Line)
                        {
                            // Substring(1) drops the first character of the token text.
                            string comment = NormalizeComment(tree.Text.Substring(1));
                            function.End.Comment = comment;
                            int commentColumn = tree.CharPositionInLine + 1;
                            function.End.CommentElement = new Comment(comment) { Line = tree.Line, Column = commentColumn, EndColumn = commentColumn + tree.Text.Length };
                        }
                    }
                }
                // A comment that shares a line with the last element is not added as a part of its
                // own.
                if (last == null || last.ParsedToLine != tree.Line)
                    src.Add(itemFromTree);

                FilePartFoldEnd foldEnd = itemFromTree as FilePartFoldEnd;
                // Returned so the caller receives the fold end; every other part kind gives null.
                if (foldEnd != null)
                    return foldEnd;

                return null;
            }
            if (parent is Dat)
            {
                Dat dat = parent as Dat;

                FilePart comment = ModelTransformerNewline.GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);
                var last = dat.LastOrDefault();
                if (last == null || last.ParsedToLine != tree.Line)
                    dat.Add(comment);

                FilePartFoldEnd foldEnd = comment as FilePartFoldEnd;
                if (foldEnd != null)
                    return foldEnd;
                return null;
            }
            if (parent is End)
            {
                End end = parent as End;
                string comment = NormalizeComment(tree.Text.Substring(1));
                end.Comment = comment;
                // Unlike the source-file branch, this comment element gets no line or column.
                end.CommentElement = new Comment(comment);
                return null;
            }
            if (parent is KeywordWithComment)
            {
                KeywordWithComment label = parent as KeywordWithComment;
                string comment = NormalizeComment(tree.Text.Substring(1));
                label.Comment = comment;
                label.CommentElement = new Comment(comment);
                return null;
            }

            return base.Transform(tree, parent);
        }
    }
}
