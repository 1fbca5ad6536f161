/*
 * Finds where a tool or base frame is used across the KRL model, starting from a string in a
 * TOOL_NAME or BASE_NAME array initialization inside a $config.dat file. It reads the array's
 * first index as the frame number and scans every module for FDAT-typed variables whose TOOL_NO or
 * BASE_NO component equals that number, recording each match. It then records each reference to
 * those variables in the functions they can reach, plus one comment usage for the nearest
 * enclosing fold whose comment matches the frame's rename regex. Display text and highlight
 * offsets come from raw source lines read through IFileAccess, and the usages are sorted by path
 * and line before being wrapped in a tool or base result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl.FindUsage
{
    /// <summary>
    /// FindUsages may only be called with a context for which CanFindUsages returns true; any other
    /// context makes it throw ArgumentException.
    /// </summary>
    internal class FrameUsageFinder : IUsageFinder
    {
        [NotNull]
        private readonly IFileAccess fileAccess;

        [NotNull]
        private readonly string usageFormatString = "({0,4}, {1,4}) : {2}      =>    ";

        public FrameUsageFinder([NotNull] IFileAccess fileAccess)
        {
            this.fileAccess = fileAccess ?? throw new ArgumentNullException(nameof(fileAccess));
        }

        public bool CanFindUsages(IRefactoringContext context)
        {
            // The array initialization found by the check is discarded here; only the yes/no
            // answer matters.
            IKrlArrayInitialization arrayInitialization;
            return this.CanFindUsages(context, out arrayInitialization);
        }

        public IFindUsagesResult FindUsages(IRefactoringContext context)
        {
            IKrlArrayInitialization arrayInitialization;
            // A context that is not an IKrlContext arrives as null, which the private check
            // rejects, so the exception below is thrown.
            if (!this.CanFindUsages(context as IKrlContext, out arrayInitialization))
            {
                throw new ArgumentException("The given context does not provide the required data. Call CanFindUsages to ensure no invalid calls.");
            }

            return this.ComputeChangesForReferences(arrayInitialization, context);
        }

        /// <summary>
        /// Maps the frame type to the FDAT component that holds its number; Unknown throws, but
        /// callers only pass types from arrays that IsToolOrBaseArray has accepted.
        /// </summary>
        private static string GetComponentName(FrameType frameType)
        {
            switch (frameType)
            {
                case FrameType.Tool:
                    return "TOOL_NO";
                case FrameType.Base:
                    return "BASE_NO";
                default:
                    throw new ArgumentOutOfRangeException(nameof(frameType), frameType, null);
            }
        }

        /// <summary>
        /// Lazy sequence: a global declaration is searched in the functions of every module that
        /// has a source file, while a local one is searched only in its own module, and a local one
        /// without a source file yields nothing.
        /// </summary>
        private static IEnumerable<IKrlFunction> GetFunctions(IVariableDeclaration frameData)
        {
            if (frameData.Global)
            {
                var modules = frameData.Module.Model.GetModules().Where(m => m.HasSourceFile());
                foreach (var module in modules)
                {
                    foreach (var function in module.SourceFile.GetFunctions())
                    {
                        yield return function;
                    }
                }
            }
            else if (frameData.Module.HasSourceFile())
            {
                foreach (var function in frameData.Module.SourceFile.GetFunctions())
                {
                    yield return function;
                }
            }
        }

        /// <summary>
        /// Supplies the regex that decides whether a fold comment mentions the frame; any type
        /// other than tool or base throws InvalidOperationException.
        /// </summary>
        private static Regex GetRegex(FrameType type)
        {
            if (type == FrameType.Base)
            {
                return BaseRenameRefactoring.BaseReplacementRegex;
            }

            if (type == FrameType.Tool)
            {
                return ToolRenameRefactoring.ToolReplacementRegex;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Returns the named component of the declaration's aggregate constant only when its value
        /// is an integer equal to toolNumber. For example, TOOL_NO 3 matches toolNumber 3, while
        /// TOOL_NO 4, a non-integer value, a missing component or a non-aggregate constant all give
        /// null. Names are compared case-insensitively and the first match wins.
        /// </summary>
        private static IKrlAggregateComponent GetToolNumberComponent(IVariableDeclaration frameData, string componentName, int toolNumber)
        {
            var component = (frameData.Constant as IKrlConstantAggregate)?.Value?.Components.FirstOrDefault(c => string.Equals(c.Name, componentName, StringComparison.InvariantCultureIgnoreCase));
            return component?.Constant is IKrlConstantInteger intValue
                && intValue.Value == toolNumber
                       ? component
                       : null;
        }

        /// <summary>
        /// Accepts the two array names case-insensitively; this must stay in step with
        /// GetFrameType, which returns Unknown for any other name.
        /// </summary>
        private static bool IsToolOrBaseArray(IKrlArrayInitialization arrayInitialization)
        {
            if (string.Equals(arrayInitialization.ArrayName, "TOOL_NAME", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            if (string.Equals(arrayInitialization.ArrayName, "BASE_NAME", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Succeeds only for an IKrlContext whose path ends in $config.dat (any case), whose
        /// current element is a string constant, and whose nearest enclosing array initialization
        /// is TOOL_NAME or BASE_NAME. The out value may be set even when the result is false.
        /// </summary>
        private bool CanFindUsages(IRefactoringContext context, out IKrlArrayInitialization arrayInitialization)
        {
            arrayInitialization = null;
            // Any exception thrown while inspecting the tree becomes false, so the public
            // CanFindUsages never throws.
            try
            {
                if (!(context is IKrlContext krlContext))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(context.Path) || !context.Path.EndsWith("$config.dat", StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                IKrlNode currentElement = krlContext.CurrentElement;
                if (!(currentElement is IKrlConstantString))
                {
                    return false;
                }

                // Takes the nearest array initialization above the string; its name and first
                // index identify the frame.
                arrayInitialization = currentElement.GetParentNode<IKrlArrayInitialization>();
                if (arrayInitialization == null)
                {
                    return false;
                }

                return IsToolOrBaseArray(arrayInitialization);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds declaration usages first and then reference usages for each matching FDAT
        /// variable, adds comment usages from enclosing folds, sorts everything and wraps it in a
        /// result whose type follows the frame.
        /// </summary>
        private FindUsagesResult ComputeChangesForReferences(IKrlArrayInitialization arrayInitialization, IRefactoringContext context)
        {
            var usages = new List<IUsage>();
            // Tracks folds that have already been walked so that references sharing a fold chain
            // do not add the same comment usage again.
            var foldsWithComments = new HashSet<IKrlFold>();

            var frameType = this.GetFrameType(arrayInitialization);

            // FindFDatStructVariables runs eagerly and appends the declaration usages to usages
            // before any reference usages are added.
            foreach (var fdatStruct in this.FindFDatStructVariables(arrayInitialization, frameType, usages))
            {
                foreach (var function in GetFunctions(fdatStruct))
                {
                    // References are matched by the FDAT variable's identifier name within each
                    // function.
                    foreach (var reference in function.GetIdReferences(fdatStruct.Id.Name))
                    {
                        var usage = this.CreateFrameUsage(reference);
                        usages.Add(usage);

                        var fold = reference.ParentFold;
                        // Only a reference inside a commented fold that has not been seen yet
                        // starts a walk.
                        if (fold == null || fold.Comment == null || foldsWithComments.Contains(fold))
                        {
                            continue;
                        }

                        foldsWithComments.Add(fold);

                        // Climbs from the reference's fold through its outer folds and stops at
                        // the first one whose comment matches the frame regex, adding exactly one
                        // comment usage for that walk. Every fold passed is marked, so later
                        // references directly under those folds skip the walk.
                        while (fold != null)
                        {
                            if (fold.Comment != null && GetRegex(frameType).IsMatch(fold.Comment))
                            {
                                var commentUsage = this.CreateCommentUsage(fold, frameType);
                                usages.Add(commentUsage);
                                break;
                            }

                            fold = fold.ParentFold;
                            if (fold != null && !foldsWithComments.Contains(fold))
                            {
                                foldsWithComments.Add(fold);
                            }
                        }
                    }
                }
            }

            // OrderBy is stable, so usages on the same path and line keep the order in which they
            // were added.
            usages = usages.OrderBy(x => x.Path).ThenBy(x => x.Line).ToList();

            if (frameType == FrameType.Tool)
            {
                // The title is the current word unless it is blank; otherwise it is built from the
                // array's first index, for example Tool[3].
                return new ToolUsageResult(usages, string.IsNullOrEmpty(context.CurrentWord.Trim()) ? $"Tool[{arrayInitialization.IdentifierReference.GetIndex(0)}]" : context.CurrentWord);
            }

            if (frameType == FrameType.Base)
            {
                return new BaseUsageResult(usages, string.IsNullOrEmpty(context.CurrentWord.Trim()) ? $"Base[{arrayInitialization.IdentifierReference.GetIndex(0)}]" : context.CurrentWord);
            }

            // Reached only for a frame type other than tool or base.
            return FindUsagesResult.Empty;
        }

        /// <summary>
        /// Locates the frame text on the fold's source line by searching for markers rather than
        /// using parser positions; Column is the 1-based position of the marker.
        /// </summary>
        private CommentUsage CreateCommentUsage(IKrlFold fold, FrameType frameType)
        {
            var path = fold.GetPath();
            var lineText = this.fileAccess.GetText(path, fold.Line);
            int columnStart = 0;
            int numberLength = 1;
            if (frameType == FrameType.Tool)
            {
                // For example, "TOOL[" at index 10 and " BASE[" at index 25 give column 11 and
                // length 15, which covers indices 10 to 24 and stops just before the space.
                columnStart = lineText.IndexOf("TOOL[", StringComparison.InvariantCultureIgnoreCase) + 1;
                numberLength = lineText.IndexOf(" BASE[", StringComparison.InvariantCultureIgnoreCase) - columnStart + 1;
            }
            else if (frameType == FrameType.Base)
            {
                columnStart = lineText.IndexOf("BASE[", StringComparison.InvariantCultureIgnoreCase) + 1;
                // For example, "BASE[" at index 30 and "%{" at index 40 give column 31 and length
                // 9, which ends one character before "%{".
                numberLength = lineText.IndexOf("%{", StringComparison.InvariantCultureIgnoreCase) - columnStart;
            }

            // Leading spaces and tabs are stripped for display, and a missing line is shown as
            // "<empty>".
            var trimmedLineText = lineText?.TrimStart(' ', '\t') ?? "<empty>";

            var header = string.Format(this.usageFormatString, fold.Line, columnStart, PathFormatter.GetUserfriendlyName(path));
            var text = header + trimmedLineText;
            // Converts the 1-based column into an index within text: the header length plus column
            // minus one, less the number of stripped leading characters. For example, a header of
            // 32, column 11 and 4 stripped spaces give 32 + 10 - 4 = 38.
            int usageStart = header.Length + columnStart - 1;
            if (lineText != null)
            {
                usageStart -= lineText.Length - trimmedLineText.Length;
            }

            return new CommentUsage
                       {
                           Path = path,
                           Line = fold.Line,
                           Column = columnStart,
                           Length = numberLength,
                           Text = text,
                           StartIndex = usageStart,
                           UsageLength = numberLength
                       };
        }

        /// <summary>
        /// Usage for an FDAT declaration, highlighting from the TOOL_NO or BASE_NO component's
        /// column to the end of its constant value.
        /// </summary>
        private FrameUsage CreateFrameUsage(IVariableDeclaration variableDeclaration, IKrlAggregateComponent component)
        {
            var path = variableDeclaration.GetPath();
            var line = variableDeclaration.Line;
            var column = component.Column;

            var lineText = this.fileAccess.GetText(path, line);

            var header = string.Format(this.usageFormatString, line, column, PathFormatter.GetUserfriendlyName(path));
            var trimmedLineText = lineText?.TrimStart(' ', '\t') ?? "<empty>";
            var text = header + trimmedLineText;
            // For example, a component at column 40 whose constant ends at column 49 gives a
            // length of 9.
            var length = component.Constant.EndColumn - column;
            int usageStart = header.Length + column - 1;
            if (lineText != null)
            {
                usageStart -= lineText.Length - trimmedLineText.Length;
            }

            return new FrameUsage
                       {
                           Path = path,
                           Line = line,
                           Column = column,
                           Length = length,
                           Text = text,
                           StartIndex = usageStart,
                           UsageLength = length
                       };
        }

        /// <summary>
        /// Usage for one identifier reference, highlighting exactly the identifier's width; the
        /// offsets are derived the same way as in the other builders.
        /// </summary>
        private FrameUsage CreateFrameUsage(IKrlIdentifierReference reference)
        {
            var path = reference.GetPath();
            var line = reference.Line;
            var column = reference.Column;

            var lineText = this.fileAccess.GetText(path, line);

            var header = string.Format(this.usageFormatString, line, column, PathFormatter.GetUserfriendlyName(path));
            var trimmedLineText = lineText?.TrimStart(' ', '\t') ?? "<empty>";
            var text = header + trimmedLineText;
            var length = reference.EndColumn - column;
            int usageStart = header.Length + column - 1;
            if (lineText != null)
            {
                usageStart -= lineText.Length - trimmedLineText.Length;
            }

            return new FrameUsage
                       {
                           Path = path,
                           Line = line,
                           Column = column,
                           Length = length,
                           Text = text,
                           StartIndex = usageStart,
                           UsageLength = length
                       };
        }

        /// <summary>
        /// Returns the FDAT declarations that carry the frame's number and, as a side effect,
        /// appends one declaration usage for each of them to usages.
        /// </summary>
        private IEnumerable<IVariableDeclaration> FindFDatStructVariables(IKrlArrayInitialization arrayInitialization, FrameType frameType, IList<IUsage> usages)
        {
            var fdatDeclarations = new List<IVariableDeclaration>();

            var model = arrayInitialization.Module.Model;
            // The first index of the array reference is the frame number, for example 3 for the
            // entry at index 3; without an index the list is returned empty.
            var toolIndex = arrayInitialization.IdentifierReference.GetIndex(0);
            if (!toolIndex.HasValue)
            {
                return fdatDeclarations;
            }

            foreach (var module in model.GetModules())
            {
                foreach (var globalDeclaration in module.DeclarationList)
                {
                    // Skips anything that is not a variable declaration whose type name is FDAT,
                    // compared case-insensitively; declarations without a type name are also
                    // skipped.
                    if (!(globalDeclaration is IVariableDeclaration variableDeclaration) ||
                        variableDeclaration.Type?.GetName() == null ||
                        !variableDeclaration.Type.GetName().Equals("FDAT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    var toolNumberComponent = GetToolNumberComponent(variableDeclaration, GetComponentName(frameType), toolIndex.Value);
                    if (toolNumberComponent == null)
                    {
                        continue;
                    }

                    fdatDeclarations.Add(variableDeclaration);

                    var usage = this.CreateFrameUsage(variableDeclaration, toolNumberComponent);
                    usages.Add(usage);
                }
            }

            return fdatDeclarations;
        }

        /// <summary>
        /// Same case-insensitive name test as IsToolOrBaseArray, but it returns the frame type,
        /// with Unknown for any other array.
        /// </summary>
        private FrameType GetFrameType(IKrlArrayInitialization arrayInitialization)
        {
            if (string.Equals("TOOL_NAME", arrayInitialization.ArrayName, StringComparison.InvariantCultureIgnoreCase))
            {
                return FrameType.Tool;
            }

            if (string.Equals("BASE_NAME", arrayInitialization.ArrayName, StringComparison.InvariantCultureIgnoreCase))
            {
                return FrameType.Base;
            }

            return FrameType.Unknown;
        }
    }
}
