/*
 * Answers questions about the current editor selection in KRL files, such as which statement,
 * fold, function, position or frame data is selected, and what text the selection covers. Nearly
 * every query goes through GetFromCacheOrCreate, which stores its result in the context's Cache
 * under the method's name, so each answer is computed once and reused while that entry stays in
 * the cache. Most queries build on GetSelectedStatement and GetSelectedLines, so they share those
 * cached results. Statements are found by line number: in src/sub files by a recursive walk of
 * every function's statements, otherwise in the declaration list. Fold queries convert offsets
 * from the editor's folding manager back into line numbers to look up statements in the KRL model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Krl;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.Interfaces;

namespace LanviTix.ProgrammingCore
{
    public static class KrlTeachContextExtensions
    {
        /// <summary>
        /// Returns the active editor's file path, or an empty string when there is no editor; the
        /// hard cast throws if the editor is not a LandaliaTextEditor.
        /// </summary>
        public static string GetActiveKrlFile(this IKrlTeachContext teachContext)
        {
            return ((LandaliaTextEditor)teachContext.ActiveEditor)?.FilePath ?? string.Empty;
        }

        /// <summary>
        /// Goes through the foldings in reverse of the order the folding manager returns them, and
        /// returns the first one whose start line maps to an IKrlFold with inline-form parameters.
        /// It returns null when there is no selected statement, no folding manager or no such fold.
        /// </summary>
        public static IKrlFold GetParentInlineFormFold(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetParentInlineFormFold), () =>
            {
                var krlStatement = teachContext.GetSelectedStatement();
                if (krlStatement is null)
                {
                    return null;
                }

                var foldingManager = ((LandaliaTextEditor)teachContext.ActiveEditor)?.GetService<LandaliaFoldingManager>();
                if (foldingManager is null)
                {
                    return null;
                }

                // The statement's line and column become a document offset for the folding lookup,
                // and each folding's start offset becomes a line again for the statement lookup.
                var offset = teachContext.ActiveEditor.Document.GetOffset(krlStatement.Line, krlStatement.Column);
                var foldings = foldingManager.GetFoldingsContaining(offset);
                foreach (var folding in foldings.Reverse())
                {
                    var startLine = teachContext.ActiveEditor.Document.GetLineByOffset(folding.StartOffset).LineNumber;
                    if (teachContext.GetStatementByLine(startLine) is IKrlFold statement && statement.ContainsInlineFormParameters())
                    {
                        return statement;
                    }
                }

                return null;
            });
        }

        /// <summary>
        /// Returns the nearest ancestor spline block of the selected statement; a selected spline
        /// block gives null rather than being reported as its own parent.
        /// </summary>
        public static IKrlSplineBlock GetParentSplineBlockStatement(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetParentSplineBlockStatement), () =>
            {
                var krlStatement = teachContext.GetSelectedStatement();
                if (krlStatement is null || krlStatement is IKrlSplineBlock)
                {
                    return null;
                }

                return krlStatement.GetParentNode<IKrlSplineBlock>();
            });
        }

        public static IRefactoringManager GetRefactoringManager(this IKrlTeachContext teachContext)
        {
            return ((LandaliaTextEditor)teachContext.ActiveEditor)?.GetService<IRefactoringManager>();
        }

        public static IKrlFDat GetSelectedFrameData(this IKrlTeachContext teachContext)
        {
            // Uses the frame data declaration of the selected position statement and reads its
            // constant as an IKrlFDat struct; null propagates when there is no such declaration.
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedFrameData), () =>
            {
                var declaration = teachContext.GetSelectedPositionRelatedFrameDataStatement();
                return declaration?.Constant.GetStructDataValue<IKrlFDat>();
            });
        }

        public static IKrlFunction GetSelectedFunction(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedFunction), () =>
            {
                if (teachContext.ActiveEditor is null || !teachContext.IsKrlSourceFileSelected())
                {
                    return null;
                }

                var sourceFile = teachContext.KrlModule?.SourceFile;
                if (sourceFile is null)
                {
                    return null;
                }

                var selection = teachContext.ActiveEditor.GetSelectionInfo();
                return sourceFile.GetFunctions().FirstOrDefault(function => selection.StartLine < function.End.Line && function.Line < selection.EndLine);
            });
        }

        public static SelectionInfo GetSelectedLines(this IKrlTeachContext teachContext)
        {
            // Selection lines as reported by the editor; the cached value is null when there is no
            // active editor.
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedLines), () => ((LandaliaTextEditor)teachContext.ActiveEditor)?.GetSelectionInfo());
        }

        /// <summary>
        /// Returns the full text of every line touched by the selection, from the start of the
        /// first line to the end of the last one. DocumentLine.EndOffset excludes the line
        /// delimiter, so the text does not end with a newline.
        /// </summary>
        public static string GetSelectedLinesText(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedLinesText), () =>
            {
                var selectionInfo = teachContext.GetSelectedLines();
                if (selectionInfo is null)
                {
                    return null;
                }

                var selectionStartLine = teachContext.ActiveEditor.Document.GetLineByNumber(selectionInfo.StartLine);
                var selectionEndLine = teachContext.ActiveEditor.Document.GetLineByNumber(selectionInfo.EndLine);

                return teachContext.ActiveEditor.Document.GetText(selectionStartLine.Offset, selectionEndLine.EndOffset - selectionStartLine.Offset);
            });
        }

        public static IKrlStruct GetSelectedPosition(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedPosition), () =>
            {
                var positionRelatedStatement = teachContext.GetSelectedPositionRelatedStatement();
                return positionRelatedStatement?.GetPositionFromPositionRelatedStatement();
            });
        }

        public static IVariableDeclaration GetSelectedPositionRelatedFrameDataStatement(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedPositionRelatedFrameDataStatement), () =>
            {
                var positionRelatedStatement = teachContext.GetSelectedPositionRelatedStatement();
                return positionRelatedStatement?.GetFrameDataDeclarationFromPositionRelatedStatement();
            });
        }

        /// <summary>
        /// Only a single-line selection qualifies. The selected statement is returned if it is
        /// itself position-related; a fold start or fold end instead yields the one
        /// position-related statement inside that fold. Anything else gives null.
        /// </summary>
        public static IKrlStatement GetSelectedPositionRelatedStatement(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedPositionRelatedStatement), () =>
            {
                if (!teachContext.IsSingleLineSelected())
                {
                    return null;
                }

                var selectedLine = teachContext.GetSelectedStatement();
                if (selectedLine is null)
                {
                    return null;
                }

                if (selectedLine.IsPositionRelatedStatement())
                {
                    return selectedLine;
                }

                if (selectedLine is IKrlFold startFold)
                {
                    return startFold.GetContainingSinglePositionRelatedStatement();
                }

                if (selectedLine is IKrlEndFold endFold)
                {
                    return endFold.Fold.GetContainingSinglePositionRelatedStatement();
                }

                return null;
            });
        }

        /// <summary>
        /// Gives null while the context has no module or is out of sync with it, so no line lookup
        /// is made against a stale model. Only the first selected line is used.
        /// </summary>
        public static IKrlStatement GetSelectedStatement(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedStatement), () =>
            {
                if (teachContext.KrlModule is null)
                {
                    return null;
                }

                if (!teachContext.IsSynchronizedWithKrlModule)
                {
                    return null;
                }

                var startLine = teachContext.GetSelectedLines().StartLine;
                return teachContext.GetStatementByLine(startLine);
            });
        }

        public static string GetSelectedText(this IKrlTeachContext teachContext)
        {
            // Raw AvalonEdit selection text, unlike the private GetSelectedText overload, which
            // widens the text to folds or statements.
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectedText), () => ((TextEditor)teachContext.ActiveEditor)?.TextArea?.Selection?.GetText());
        }

        public static ISelectionInfo GetSelectionInfo(this IKrlTeachContext teachContext)
        {
            // The cached counterpart to ComputeSelectionInfo; a fold-aware selection is built only
            // once while the entry stays cached.
            return teachContext.GetFromCacheOrCreate(nameof(GetSelectionInfo), () => teachContext.ComputeSelectionInfo());
        }

        /// <summary>
        /// True only in a src/sub file when the selected lines contain nothing but whitespace and
        /// lie strictly inside a function body, using the same overlap test as GetSelectedFunction.
        /// </summary>
        public static bool IsEmptyLineInFunctionSelected(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(IsEmptyLineInFunctionSelected), () =>
            {
                if (teachContext.ActiveEditor is null || !teachContext.IsKrlSourceFileSelected() || !string.IsNullOrWhiteSpace(teachContext.GetSelectedLinesText()))
                {
                    return false;
                }

                var sourceFile = teachContext.KrlModule?.SourceFile;
                if (sourceFile is null)
                {
                    return false;
                }

                var selection = teachContext.GetSelectedLines();
                return sourceFile.GetFunctions().Any(function => selection.StartLine < function.End.Line && function.Line < selection.EndLine);
            });
        }

        public static bool IsKrlDatFileSelected(this IKrlTeachContext teachContext)
        {
            return teachContext.GetActiveKrlFile().IsDatFile();
        }

        public static bool IsKrlSourceFileSelected(this IKrlTeachContext teachContext)
        {
            return teachContext.GetActiveKrlFile().IsSrcOrSubFile();
        }

        public static bool IsSelectedLineInlineFormFold(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(IsSelectedLineInlineFormFold), () =>
            {
                var krlStatement = teachContext.GetSelectedStatement();
                if (krlStatement is null)
                {
                    return false;
                }

                // A fold end is mapped to its opening fold, so either the fold start or the fold
                // end line counts as the fold line.
                var krlFold = (krlStatement as IKrlEndFold)?.Fold ?? krlStatement as IKrlFold;
                if (krlFold is null)
                {
                    return false;
                }

                return krlFold.ContainsInlineFormParameters();
            });
        }

        public static bool IsSelectedLineInsideInlineFormFold(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(IsSelectedLineInsideInlineFormFold), () =>
            {
                // The fold line itself is excluded, so this reports only lines nested within an
                // inline-form fold. Any enclosing folding is enough, so order does not matter
                // here, unlike in GetParentInlineFormFold.
                if (teachContext.IsSelectedLineInlineFormFold())
                {
                    return false;
                }

                var krlStatement = teachContext.GetSelectedStatement();
                if (krlStatement is null)
                {
                    return false;
                }

                var foldingManager = ((LandaliaTextEditor)teachContext.ActiveEditor)?.GetService<LandaliaFoldingManager>();
                if (foldingManager is null)
                {
                    return false;
                }

                var offset = teachContext.ActiveEditor.Document.GetOffset(krlStatement.Line, krlStatement.Column);
                var foldings = foldingManager.GetFoldingsContaining(offset);
                foreach (var folding in foldings)
                {
                    var startLine = teachContext.ActiveEditor.Document.GetLineByOffset(folding.StartOffset).LineNumber;
                    if (teachContext.GetStatementByLine(startLine) is IKrlFold statement && statement.ContainsInlineFormParameters())
                    {
                        return true;
                    }
                }

                return false;
            });
        }

        public static bool IsSelectedLineInsideSplineBlock(this IKrlTeachContext teachContext)
        {
            return teachContext.GetFromCacheOrCreate(nameof(IsSelectedLineInsideSplineBlock), () =>
            {
                return teachContext.GetParentSplineBlockStatement() != null;
            });
        }

        public static bool IsSingleLineSelected(this IKrlTeachContext teachContext)
        {
            // Reading StartLine assumes GetSelectedLines returned a value, so an active editor is
            // needed.
            return teachContext.GetFromCacheOrCreate(nameof(IsSingleLineSelected), () =>
            {
                var selection = teachContext.GetSelectedLines();
                return selection.StartLine == selection.EndLine;
            });
        }

        /// <summary>
        /// If the innermost inline-form fold's Value starts with "Parameters ", the selection is
        /// widened to its parent fold. The statements and the text are then both taken from that
        /// same fold, so they stay consistent.
        /// </summary>
        private static ISelectionInfo ComputeSelectionInfo(this IKrlTeachContext teachContext)
        {
            var fold = teachContext.GetParentInlineFormFold();
            if (fold?.Value.StartsWith("Parameters ") == true)
            {
                fold = fold.ParentFold;
            }

            var statements = teachContext.GetSelectionStatements(fold).ToArray();
            var selectedText = teachContext.GetSelectedText(fold, statements);

            return new KrlSelectionInfo(fold, statements, selectedText);
        }

        /// <summary>
        /// With no fold, this yields just the selected statement, which may be null. With a fold,
        /// it yields the fold, then its siblings through Next until EndFold or the end of the
        /// chain, then EndFold last, even if the chain ended without reaching it.
        /// </summary>
        private static IEnumerable<IKrlStatement> GetSelectionStatements(this IKrlTeachContext teachContext, IKrlFold fold)
        {
            if (fold is null)
            {
                yield return teachContext.GetSelectedStatement();
                yield break;
            }

            var endFold = fold.EndFold;
            yield return fold;

            var next = fold.Next;
            while (next != null && !object.Equals(next, endFold))
            {
                yield return next;
                next = next.Next;
            }

            yield return endFold;
        }

        /// <summary>
        /// Depth-first, in pre-order, over all functions in file order, so outer statements come
        /// before their nested ones.
        /// </summary>
        private static IEnumerable<IKrlStatement> GetAllStatements(this ISourceFile sourceFile)
        {
            foreach (var function in sourceFile.GetFunctions())
            {
                foreach (var statement in function.GetStatements())
                {
                    foreach (var nestedStatement in statement.GetAllStatements())
                    {
                        yield return nestedStatement;
                    }
                }
            }
        }

        /// <summary>
        /// Yields the statement before its children, recursing into any IStatementHolder.
        /// </summary>
        private static IEnumerable<IKrlStatement> GetAllStatements(this IKrlStatement statement)
        {
            yield return statement;

            if (statement is IStatementHolder statementHolder)
            {
                foreach (var statementChild in statementHolder.GetStatements())
                {
                    foreach (var statementNestedChild in statementChild.GetAllStatements())
                    {
                        yield return statementNestedChild;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the inner statement only when exactly one inner statement is position-related.
        /// Zero matches or a second match, as in a fold holding two motion statements, both give
        /// null.
        /// </summary>
        private static IKrlStatement GetContainingSinglePositionRelatedStatement(this IKrlFold fold)
        {
            if (fold is null)
            {
                return null;
            }

            IKrlStatement match = null;
            foreach (var foldStatement in fold.GetInnerStatements())
            {
                if (!foldStatement.IsPositionRelatedStatement())
                {
                    continue;
                }

                if (match != null)
                {
                    return null;
                }

                match = foldStatement;
            }

            return match;
        }

        /// <summary>
        /// The first declaration whose start line equals the line; statements spanning several
        /// lines match only on their first line.
        /// </summary>
        private static IKrlStatement GetDatFileStatementForLine(this IDeclarationList declarationList, int line)
        {
            return declarationList.FirstOrDefault(statement => statement.Line == line);
        }

        /// <summary>
        /// The key is only the method name, so each cached query takes no arguments besides the
        /// context. TryGetValue finds null entries too, so null results are cached and not
        /// recomputed. The stored object is cast back to T.
        /// </summary>
        private static T GetFromCacheOrCreate<T>(this IKrlTeachContext teachContext, string key, Func<T> create)
        {
            if (teachContext.Cache.TryGetValue(key, out var value))
            {
                return (T)value;
            }

            var newValue = create();
            teachContext.Cache.Add(key, newValue);

            return newValue;
        }

        private static string GetSelectedText(this IKrlTeachContext teachContext, IKrlFold fold, IKrlStatement[] statements)
        {
            // The text is read from the active editor's document, so the statements' line and
            // column values must refer to that document.
            TextDocument document = teachContext.ActiveEditor.Document;

            // If there is a fold then return the whole selected fold.
            if (fold != null && fold.EndFold != null)
            {
                // EndColumn of the end fold is used so the closing statement is included in full.
                int startOffset = document.GetOffset(fold.Line, fold.Column);
                int endOffset = document.GetOffset(fold.EndFold.Line, fold.EndFold.EndColumn);

                return document.GetText(startOffset, endOffset - startOffset);
            }

            // Otherwise return the text from the first to the last statement.
            var fromStatement = statements.FirstOrDefault();
            var toStatement = statements.LastOrDefault();
            // The statements may be empty or hold only a null selected statement, and both cases
            // fall through to the empty string.
            if (toStatement != null && fromStatement != null)
            {
                int startOffset = document.GetOffset(fromStatement.Line, fromStatement.Column);
                int endOffset = document.GetOffset(toStatement.Line, toStatement.EndColumn);

                return document.GetText(startOffset, endOffset - startOffset);
            }

            return string.Empty;
        }

        /// <summary>
        /// A statement matches if it starts on the line, or if it is an ISpanLines that ends on it,
        /// so an end line maps to its spanning statement. With the pre-order walk, an outer
        /// statement wins over a nested statement on the same line.
        /// </summary>
        private static IKrlStatement GetSourceFileStatementForLine(this ISourceFile sourceFile, int line)
        {
            return sourceFile.GetAllStatements().FirstOrDefault(statement =>
            {
                if (statement.Line == line)
                {
                    return true;
                }

                if (statement is ISpanLines spanLines && spanLines.EndLine == line)
                {
                    return true;
                }

                return false;
            });
        }

        private static IKrlStatement GetStatementByLine(this IKrlTeachContext teachContext, int line)
        {
            var krlModule = teachContext.KrlModule;
            if (krlModule is null)
            {
                return null;
            }

            // Any file that is not src/sub, including a missing file path, is looked up in the
            // module's declaration list.
            if (!teachContext.IsKrlSourceFileSelected())
            {
                return krlModule.DeclarationList.GetDatFileStatementForLine(line);
            }

            return krlModule.SourceFile.GetSourceFileStatementForLine(line);
        }
    }
}
