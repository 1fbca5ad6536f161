/*
 * Turns a newline token from the parse tree, which may carry a ';' comment, into model content,
 * choosing the target by the runtime type of the current parent. A token on the same line as a
 * commented element becomes that element's trailing comment. Inside switch, spline, declaration,
 * statement and file containers it becomes a fold start, fold end or plain comment item built by
 * GetItemFromTree and appended to the container. Otherwise fold keywords are checked and
 * TransformerFallback builds the item. Columns are 1-based, and end columns ignore trailing line
 * breaks.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using System;
    using System.Linq;
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerNewline : BaseModelTransformer
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param>
        /// <param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            KrlElement newlineParent = parent as KrlElement;
            // Both casts must succeed and the token must sit on the element's start line. It then
            // returns null whether or not the text starts with ';', so a same-line break never
            // creates a new item.
            if (parent is ICommentedItem && newlineParent != null && tree.Line == newlineParent.Line)
            {
                if (tree.Text.StartsWith(";"))
                {
                    ICommentedItem item = parent as ICommentedItem;
                    // Substring(1) drops the leading ';' before normalizing.
                    string comment = NormalizeComment(tree.Text.Substring(1));
                    item.Comment = comment;
                    // CharPositionInLine is zero-based, hence +1. Example: ";abc" at position 4
                    // gives Column 5 and EndColumn 5 + 4 = 9.
                    int column = tree.CharPositionInLine + 1;
                    item.CommentElement = new Comment(comment)
                    {
                        Line = tree.Line,
                        Column = column,
                        EndColumn = column + LengthWithoutNewline(tree)
                    };
                }

                return null;
            }

            Switch switchStatement = parent as Switch;
            if (switchStatement != null)
            {
                // Switch comments are kept as bare strings with no position information.
                switchStatement.SwitchComments.Add(NormalizeComment(tree.Text.Substring(1)));
                return null;
            }

            SplineBlock splineBlock = parent as SplineBlock;
            if (splineBlock != null)
            {
                // Both spline block kinds get the same fold, fold-end or comment entry, and that
                // entry becomes the new parent.
                SplineEntry entry = GetItemFromTree<SplineEntry, SplEntryFold, SplEntryFoldEnd, SplEntryComment>(tree);
                splineBlock.AddEntry(entry);
                return entry;
            }

            PtpSplineBlock ptpSplineBlock = parent as PtpSplineBlock;
            if (ptpSplineBlock != null)
            {
                SplineEntry entry = GetItemFromTree<SplineEntry, SplEntryFold, SplEntryFoldEnd, SplEntryComment>(tree);
                ptpSplineBlock.AddEntry(entry);
                return entry;
            }

            DeclarationList declarationList = parent as DeclarationList;
            if (declarationList != null)
            {
                // A token on a later line becomes a declaration entry. One on the list's own line
                // is the list's trailing comment.
                if (tree.Line != declarationList.Line)
                {
                    Declaration declaration = GetItemFromTree<Declaration, DeclarationFold, DeclarationFoldEnd, DeclarationEmptyLine>(tree);
                    declarationList.AddDeclaration(declaration);
                    return declaration;
                }
                
                int column = tree.CharPositionInLine + 1;
                // Unlike the other branches, this keeps the raw token text, ';' included, without
                // normalizing it.
                declarationList.CommentElement = new Comment(tree.Text)
                {
                    Line = tree.Line,
                    Column = column,
                    EndColumn = column + LengthWithoutNewline(tree)
                };
                return null;
            }

            IStatementContainer statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                // The value returned by the container's Add becomes the parent for child nodes.
                IKrlStatement statement = GetItemFromTree<Statement, Fold, FoldEnd, EmptyLine>(tree);
                return statementContainer.Add(statement);
            }

            Src src = parent as Src;
            if (src != null)
            {
                FilePart filePart = GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);
                IKrlFilePart lastItem = src.LastOrDefault();
                if (lastItem != null)
                {
                    Function lastFunction = lastItem as Function;
                    // A comment on the END line of the last function goes to its End element. Only
                    // the text is set there, and the Comment gets no line or column.
                    if (lastFunction != null && lastFunction.End != null && lastFunction.EndLine == tree.Line)
                    {
                        string comment = NormalizeComment(tree.Text.Substring(1));
                        lastFunction.End.Comment = comment;
                        lastFunction.End.CommentElement = new Comment(comment);
                    }
                }

                // If the last part was parsed up to this line, the comment already belongs to it
                // and is not added again. The new part is still returned as parent.
                if (lastItem == null || lastItem.ParsedToLine != tree.Line)
                {
                    src.Add(filePart);
                }

                return filePart;
            }

            Dat dat = parent as Dat;
            if (dat != null)
            {
                FilePart filePart = GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);
                IKrlFilePart lastItem = dat.LastOrDefault();
                if (lastItem == null || lastItem.ParsedToLine != tree.Line)
                {
                    dat.Add(filePart);
                }

                return filePart;
            }

            // Reached only for parents that are none of the above. The fold keywords are matched
            // case-insensitively.
            if (tree.Text.StartsWith(";FOLD", StringComparison.OrdinalIgnoreCase))
            {
                return this.TransformerFallback<Fold>(tree, parent, f => SetComment(f, tree, ";FOLD"));
            }

            if (tree.Text.StartsWith(";ENDFOLD", StringComparison.OrdinalIgnoreCase))
            {
                return this.TransformerFallback<FoldEnd>(tree, parent, f => SetComment(f, tree, ";ENDFOLD"));
            }

            return this.TransformerFallback<EmptyLine>(tree, parent);
        }

        /// <summary>
        /// Picks one of three item types by the token's prefix, compared in lower case. Example:
        /// ";FOLD PTP" takes Substring(5) = " PTP", drops one space and stores "PTP". EndColumn
        /// covers the whole token, keyword included.
        /// </summary>
        internal static TResult GetItemFromTree<TResult, TFoldType, TEndFoldType, TCommentType>(CommonTree tree)
            where TFoldType : ICommentedItem, TResult, new()
            where TEndFoldType : ICommentedItem, TResult, new()
            where TCommentType : ICommentedItem, TResult, new()
        {
            TResult result;
            string comment;
            int column = tree.CharPositionInLine + 1;
            string treeTextLower = tree.Text.ToLower();
            if (treeTextLower.StartsWith(";fold"))
            {
                result = new TFoldType();
                // 5 is the length of ";fold". Only one leading space is removed, and any further
                // spaces are left to normalization.
                comment = tree.Text.Substring(5);
                if (comment.StartsWith(" "))
                {
                    comment = comment.Substring(1);
                }

                string commentNormalized = NormalizeComment(comment);
                ((ICommentedItem)result).Comment = commentNormalized;
                ((ICommentedItem)result).CommentElement = new Comment(commentNormalized)
                {
                    Line = tree.Line,
                    Column = column,
                    EndColumn = column + LengthWithoutNewline(tree)
                };
            }
            else if (treeTextLower.StartsWith(";endfold"))
            {
                // 8 is the length of ";endfold". A token starting with ";endfold" never matches
                // the ";fold" test above, so the branch order is safe.
                comment = tree.Text.Substring(8);
                if (comment.StartsWith(" "))
                {
                    comment = comment.Substring(1);
                }

                result = new TEndFoldType();
                string commentNormalized = NormalizeComment(comment);
                ((ICommentedItem)result).Comment = commentNormalized;
                ((ICommentedItem)result).CommentElement = new Comment(commentNormalized)
                {
                    Line = tree.Line,
                    Column = column,
                    EndColumn = column + LengthWithoutNewline(tree)
                };
            }
            else
            {
                // For a plain comment, or a bare line break, the comment is set only when the
                // normalized text is non-empty. An item with no comment stands for an empty line.
                result = new TCommentType();
                comment = NormalizeComment(tree.Text.Substring(1));
                if (comment.Length > 0)
                {
                    ((ICommentedItem)result).Comment = comment;
                    ((ICommentedItem)result).CommentElement = new Comment(comment)
                    {
                        Line = tree.Line,
                        Column = column,
                        EndColumn = column + LengthWithoutNewline(tree)
                    };
                }
            }

            return result;
        }

        /// <summary>
        /// Same keyword stripping and positioning as GetItemFromTree, used for the fallback Fold
        /// and FoldEnd items. The keyword argument fixes how many characters are cut.
        /// </summary>
        private static void SetComment<T>(T fold, CommonTree tree, string keyword) where T : ICommentedItem
        {
            string comment = tree.Text.Substring(keyword.Length);
            if (comment.StartsWith(" "))
            {
                comment = comment.Substring(1);
            }

            string commentNormalized = NormalizeComment(comment);
            int column = tree.CharPositionInLine + 1;
            fold.Comment = commentNormalized;
            fold.CommentElement = new Comment(commentNormalized)
            {
                Line = tree.Line,
                Column = column,
                EndColumn = column + LengthWithoutNewline(tree)
            };
        }

        private static int LengthWithoutNewline(CommonTree tree)
        {
            // Trailing CR and LF are excluded, so "; x\r\n" counts as 4 characters.
            return tree.Text.TrimEnd('\n', '\r').Length;
        }
    }
}
