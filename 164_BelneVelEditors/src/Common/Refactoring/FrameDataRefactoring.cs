/*
 * Builds text changes for renaming or renumbering KRL frame data and hands them back to the caller
 * without applying them. Subclasses supply the number component's name, a regex for fold comments
 * and the replacement text. FindFrameDataStructs picks FDAT variables with a matching number, and
 * GetFunctions yields the functions that may reference them. Walking each reference's enclosing
 * folds then yields one RegexLineChange per matching fold comment. Other helpers find the
 * $config.dat and $custom.dat modules and array entries by name and first index, then rename,
 * clear or swap their constants, returning null when a module or entry is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Common.Refactoring
{
    internal abstract class FrameDataRefactoring
    {
        /// <summary>
        /// Cached output window; created on the first TraceLogger access and reused afterwards.
        /// </summary>
        private IOutputWindow logger;

        /// <summary>
        /// Name of the aggregate component in an FDAT constant that holds the number;
        /// GetFrameComponentNumberColumn looks it up by exact, case-sensitive match.
        /// </summary>
        protected abstract string IdentifierName { get; }

        /// <summary>
        /// Pattern for the fold comment to rewrite; it is used both to test a comment here and,
        /// inside RegexLineChange, to replace the match on that line.
        /// </summary>
        protected abstract Regex ReplacementRegex { get; }

        public IOutputWindow TraceLogger => logger ?? (logger = OutputWindow.GetInstance("BelneVel.Editors"));

        /// <summary>
        /// Builds the text that replaces the ReplacementRegex match; the first
        /// ComputeChangesForReferences overload passes the current number, the second passes the
        /// new one.
        /// </summary>
        protected abstract string ComputeReplacementString(string newName, int? number);

        /// <summary>
        /// Collects fold-comment changes for every FDAT declaration whose number equals
        /// numberSelector(), leaving the numbers themselves untouched; the replacement text is
        /// built from that same number.
        /// </summary>
        protected IEnumerable<ChangeBase> ComputeChangesForReferences(
            IKrlModel krlModel, string newName, Func<IVariableDeclaration, int?> getNumber,
            Func<int> numberSelector)
        {
            var changes = new List<ChangeBase>();

            var number = numberSelector();
            // Shared across all declarations and functions so a fold is rewritten at most once,
            // even when several references sit in it or below it.
            var visitedFolds = new HashSet<IKrlFold>();
            var frameData = FindFrameDataStructs(krlModel, getNumber, number);
            foreach (var currentFrameData in frameData)
            {
                foreach (var currentFunction in GetFunctions(currentFrameData))
                {
                    foreach (var idReference in currentFunction.GetIdReferences(currentFrameData.Id.Name))
                    {
                        var fold = idReference.ParentFold;
                        // A reference outside any fold, in a fold without a comment, or in a fold
                        // already handled adds nothing.
                        if (fold == null || fold.Comment == null || visitedFolds.Contains(fold))
                        {
                            continue;
                        }

                        visitedFolds.Add(fold);

                        // Walks outward from the innermost fold; the first fold whose comment
                        // matches gets the change and the walk stops, so outer matching folds are
                        // left alone. Ancestors passed on the way are marked visited, so a later
                        // reference whose own fold is one of them is skipped.
                        while (fold != null)
                        {
                            if (fold.Comment != null && ReplacementRegex.IsMatch(fold.Comment))
                            {
                                var replacement = ComputeReplacementString(newName, number);
                                changes.Add(new RegexLineChange(fold.Module.SourcePath, fold.Line, ReplacementRegex, replacement));
                                break;
                            }

                            fold = fold.ParentFold;
                            if (fold != null && !visitedFolds.Contains(fold))
                            {
                                visitedFolds.Add(fold);
                            }
                        }
                    }
                }
            }

            return changes;
        }

        /// <summary>
        /// Same fold walk as the other overload, plus renumbering: for each matching declaration
        /// the number component in the .dat text is replaced, and comment replacements are built
        /// from newNumber.
        /// </summary>
        protected IEnumerable<ChangeBase> ComputeChangesForReferences(
            IKrlModel krlModel, string newName, int newNumber, Func<IVariableDeclaration, int?> getNumber,
            Func<int> numberSelector)
        {
            var changes = new List<ChangeBase>();

            var number = numberSelector();
            var visitedFolds = new HashSet<IKrlFold>();
            var frameData = FindFrameDataStructs(krlModel, getNumber, number);
            foreach (var currentFrameData in frameData)
            {
                // -1 means the constant is not an aggregate or lacks the component; then only
                // comments change for this declaration.
                var column = GetFrameComponentNumberColumn(currentFrameData, IdentifierName);
                if (column != -1)
                {
                    // The replaced span is the digit count of the old number, e.g. renumbering 7
                    // to 12 replaces one character with "12".
                    changes.Add(new ReplaceChange(currentFrameData.Module.DatPath, currentFrameData.Line, column, number.ToString().Length, newNumber.ToString()));
                }

                foreach (var currentFunction in GetFunctions(currentFrameData))
                {
                    foreach (var idReference in currentFunction.GetIdReferences(currentFrameData.Id.Name))
                    {
                        var fold = idReference.ParentFold;
                        if (fold == null || fold.Comment == null || visitedFolds.Contains(fold))
                        {
                            continue;
                        }

                        visitedFolds.Add(fold);

                        while (fold != null)
                        {
                            if (fold.Comment != null && ReplacementRegex.IsMatch(fold.Comment))
                            {
                                var replacement = ComputeReplacementString(newName, newNumber);
                                changes.Add(new RegexLineChange(fold.Module.SourcePath, fold.Line, ReplacementRegex, replacement));
                                break;
                            }

                            fold = fold.ParentFold;
                            if (fold != null && !visitedFolds.Contains(fold))
                            {
                                visitedFolds.Add(fold);
                            }
                        }
                    }
                }
            }

            return changes;
        }

        /// <summary>
        /// Renames the name stored in one entry of a $config.dat array, found by array name and
        /// first index; returns null when no $config.dat module or no such entry exists.
        /// </summary>
        protected ChangeBase ComputeConfigDatChange([NotNull] IKrlModel krlModel, [NotNull] string arrayName, int arrayIndex, [NotNull] string newName)
        {
            var configDat = GetConfigDat(krlModel);
            if (configDat == null)
            {
                return null;
            }

            var arrayInitialization = GetToolArrayPreset(configDat, arrayIndex, arrayName);
            if (arrayInitialization == null)
            {
                return null;
            }

            var change = ComputeConfigDatChange(arrayInitialization, newName);
            return change;
        }

        /// <summary>
        /// Moves a name between two entries of the same array: the source entry gets a single space
        /// and the target gets newName. Returns null unless both entries exist, so neither edit is
        /// produced alone.
        /// </summary>
        protected IList<ChangeBase> ComputeConfigDatChange(
            [NotNull] IKrlModule configDat, [NotNull] string arrayName, int arrayIndex, int newIndex, [NotNull] string newName)
        {
            var source = GetToolArrayPreset(configDat, arrayIndex, arrayName);
            var target = GetToolArrayPreset(configDat, newIndex, arrayName);

            if (source == null || target == null)
            {
                return null;
            }

            var changes = new List<ChangeBase>();
            changes.Add(ComputeConfigDatChange(source, " "));
            changes.Add(ComputeConfigDatChange(target, newName));
            return changes;
        }

        protected ChangeBase ComputeConfigDatChange([NotNull] IKrlArrayInitialization arrayInitialization, [NotNull] string newName)
        {
            var constant = arrayInitialization.Constant;
            var oldName = GetOldName(constant);
            // Column + 1 skips the constant's first character (e.g. an opening quote) and the span
            // is the old name's length, so the surrounding delimiters stay in place.
            var change = new ReplaceChange(arrayInitialization.Module.DatPath, constant.Line, constant.Column + 1, oldName.Length, newName);
            return change;
        }

        /// <summary>
        /// Swaps the whole constants of two entries of the named array in configDat; null when
        /// either entry is missing.
        /// </summary>
        protected IList<ChangeBase> ComputeFrameDataExchange(
            [NotNull] IKrlModule configDat, [NotNull] string arrayName, int arrayIndex, int newIndex)
        {
            var source = GetToolArrayPreset(configDat, arrayIndex, arrayName);
            var target = GetToolArrayPreset(configDat, newIndex, arrayName);

            if (source == null || target == null)
            {
                return null;
            }

            var changes = ComputeTransferChange(source, target);
            return changes;
        }

        /// <summary>
        /// Produces two replacements that exchange the constants' texts; each span is EndColumn -
        /// Column of its own constant, so values of different lengths swap correctly. Returns null
        /// when either entry has no constant.
        /// </summary>
        protected IList<ChangeBase> ComputeTransferChange(
            [NotNull] IKrlArrayInitialization srcArray, [NotNull] IKrlArrayInitialization destArray)
        {
            var srcConstant = srcArray.Constant;
            if (srcConstant == null)
            {
                return null;
            }

            var destConstant = destArray.Constant;
            if (destConstant == null)
            {
                return null;
            }

            var srcLength = srcConstant.EndColumn - srcConstant.Column;
            var destLength = destConstant.EndColumn - destConstant.Column;

            var srcConstValue = GetConstantText(srcConstant);
            var destConstValue = GetConstantText(destConstant);

            var changes = new List<ChangeBase>();
            changes.Add(
                new ReplaceChange(
                    srcArray.Module.DatPath, srcConstant.Line, srcConstant.Column, srcLength, destConstValue));
            changes.Add(
                new ReplaceChange(
                    destArray.Module.DatPath, destConstant.Line, destConstant.Column, destLength, srcConstValue));

            return changes;
        }

        /// <summary>
        /// Scans the declaration list of every module for variables whose type name is FDAT in any
        /// casing and whose getNumber result equals numberToFind; declarations for which getNumber
        /// returns null are skipped.
        /// </summary>
        protected IEnumerable<IVariableDeclaration> FindFrameDataStructs(
            [NotNull] IKrlModel krlModel, [NotNull] Func<IVariableDeclaration, int?> getNumber, int numberToFind)
        {
            var result = new List<IVariableDeclaration>();
            var modules = krlModel.GetModules();
            foreach (var module in modules)
            {
                foreach (var currentDeclaration in module.DeclarationList)
                {
                    var variableDeclaration = currentDeclaration as IVariableDeclaration;
                    var type = variableDeclaration?.Type;
                    if (type == null)
                    {
                        continue;
                    }

                    var name = type.GetName();
                    if (!"FDAT".Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        continue;
                    }

                    var number = getNumber(variableDeclaration);
                    if (number == null || numberToFind != number.Value)
                    {
                        continue;
                    }

                    result.Add(variableDeclaration);
                }
            }

            return result;
        }

        [CanBeNull]
        protected IKrlModule GetConfigDat([NotNull] IKrlModel model)
        {
            // Matching is on the lowercased DatPath suffix, so any casing of the path on disk
            // works; the first matching module wins, null if none.
            const string RelativePath = @"krc\r1\system\$config.dat";
            return model.GetModules().FirstOrDefault(m => m.DatPath.ToLower().EndsWith(RelativePath));
        }

        [CanBeNull]
        protected IKrlModule GetCustomDat([NotNull] IKrlModel model)
        {
            const string RelativePath = @"krc\steu\mada\$custom.dat";
            return model.GetModules().FirstOrDefault(m => m.DatPath.ToLower().EndsWith(RelativePath));
        }

        /// <summary>
        /// String constants give their value, char constants their single character, and any other
        /// constant an empty string, which makes the later replacement a pure insertion.
        /// </summary>
        private static string GetOldName(IKrlConstant initializationConstant)
        {
            var stringConstConstant = initializationConstant as IKrlConstantString;
            if (stringConstConstant == null)
            {
                return (initializationConstant as IKrlConstantChar)?.Value.ToString() ?? string.Empty;
            }

            return stringConstConstant.Value;
        }

        private int GetFrameComponentNumberColumn([NotNull] IVariableDeclaration frameData, [NotNull] string identifierName)
        {
            if (frameData.Constant is IKrlConstantAggregate aggregateValue)
            {
                // Component names are compared exactly and case-sensitively; the first match
                // supplies its constant's column.
                var frameComponentNumberValue = aggregateValue.Value.Components.FirstOrDefault(c => c.Name.Equals(identifierName));
                if (frameComponentNumberValue != null)
                {
                    return frameComponentNumberValue.Constant.Column;
                }
            }

            return -1;
        }

        private IKrlArrayInitialization GetToolArrayPreset([NotNull] IKrlModule module, int toolNumber, [NotNull] string arrayName)
        {
            // Entries match by exact, case-sensitive array name and by index 0 of the reference,
            // e.g. an entry written NAME[3] matches toolNumber 3; the first match wins, otherwise
            // null.
            var arrayInitializations = module.DeclarationList.OfType<IKrlArrayInitialization>();
            var arrayInitializationWithName = arrayInitializations.FirstOrDefault(
                x => string.Equals(x.IdentifierReference.Name, arrayName) && x.IdentifierReference.GetIndex(0) == toolNumber);
            return arrayInitializationWithName;
        }

        /// <summary>
        /// Global frame data can be referenced from anywhere, so every function in every module
        /// with a source file is yielded; otherwise only the declaring module's functions, and
        /// nothing if that module has no source file. The sequence is lazy and reads the model when
        /// enumerated.
        /// </summary>
        private static IEnumerable<IKrlFunction> GetFunctions([NotNull] IVariableDeclaration frameData)
        {
            if (frameData.Global)
            {
                var modules = frameData.Module.Model.GetModules();
                var modulesWithSourceFile = modules.Where(m => m.HasSourceFile());
                foreach (var currentModule in modulesWithSourceFile)
                {
                    var functions = currentModule.SourceFile.GetFunctions();
                    foreach (var currentFunction in functions)
                    {
                        yield return currentFunction;
                    }
                }
            }
            else if (frameData.Module.HasSourceFile())
            {
                var functions = frameData.Module.SourceFile.GetFunctions();
                foreach (var currentFunction in functions)
                {
                    yield return currentFunction;
                }
            }
        }

        /// <summary>
        /// Enum constants are written back with a leading '#', e.g. value X becomes "#X"; any other
        /// constant yields GetValue() as a string, which is null when that value is not a string.
        /// </summary>
        internal static string GetConstantText(IKrlConstant constant)
        {
            var constEnum = constant as IKrlConstantEnum;
            if (constEnum != null)
            {
                return $"#{constEnum.GetValue()}";
            }

            return constant.GetValue() as string;
        }
    }
}
