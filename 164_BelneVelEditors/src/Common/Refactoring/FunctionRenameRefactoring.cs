/*
 * Renames a KRL function together with its calls and, when requested, its external declarations in
 * .dat files. Execute resolves the target from a Function parameter or the caret, then
 * RenameInternal picks one of three paths. A supplied new name is applied through the refactoring
 * manager, an inline multi-segment edit is used when every occurrence is in the current document,
 * and otherwise a validated dialog asks for the name. All paths build the same ReplaceChange list
 * in ComputeRequiredChanges. The dialog's Silent choice is kept in static state shared by all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Refactoring;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Common.Refactoring
{
    using Resources = BelneVel.Editors.Properties.Resources;
    /// <summary>
    /// Represents a refactoring used to rename KRL functions.
    /// </summary>
    public class FunctionRenameRefactoring
        : IFunctionRenameRefactoring
    {
        /// <summary>
        /// Static, so the Silent choice last accepted in the dialog is preselected next time in any
        /// instance; starts as true.
        /// </summary>
        private static bool lastUserDecision = true;
        private readonly IRefactoringManager refactoringManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionRenameRefactoring"/> class.
        /// </summary>
        /// <param name="refactoringManager">The refactoring manager.</param>
        public FunctionRenameRefactoring(IRefactoringManager refactoringManager)
        {
            this.refactoringManager = refactoringManager;
        }

        /// <summary>
        /// Determines whether the specified context can be executed or not.
        /// </summary>
        /// <param name="context">The refactoring context.</param>
        /// <returns>
        /// <c>true</c> if the KRL function can be renamed; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecute(IKrlContext context)
        {
            var krlContext = context;
            // Only source and sub files qualify, and the caret must resolve to a function
            // definition or to a call whose target is known.
            return krlContext.DocumentType.IsSrcOrSubFile() && GetFunction(krlContext) != null;
        }

        /// <summary>
        /// Determines whether the specified context can be executed with the specified parameters.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        ///   <c>true</c> if the specified context can be executed; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
        {
            // A null parameter set can never run; otherwise the context alone decides.
            if (parameters == null)
            {
                return false;
            }

            return this.CanExecute(context);
        }

        /// <summary>
        /// Executes the refactoring with the specified parameters.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        public void Execute(IKrlContext context, IRefactoringParameters parameters)
        {
            // An explicit Function parameter wins; the function under the caret is the fallback,
            // and null here means neither was available.
            var function = parameters.GetValue<IKrlFunction>("Function", GetFunction(context));
            if (function == null)
            {
                this.refactoringManager.ShowError(Resources.FunctionNotFound);
                return;
            }

            // RefactoringException messages are shown as they are; any other exception is shown
            // with a generic prefix, so no exception leaves Execute.
            try
            {
                this.RenameInternal(context, parameters, function);
            }
            catch (RefactoringException ex)
            {
                this.refactoringManager.ShowError(ex.Message);
            }
            catch (Exception ex)
            {
                this.refactoringManager.ShowError("Refactoring failed: " + ex.Message);
            }
        }

        private void RenameInternal(IKrlContext context, IRefactoringParameters parameters, IKrlFunction functionToRename)
        {
            // All three flags default to true when the parameter is absent.
            var renameExtDeclarations = parameters.GetValue("RenameExtDeclarations", true);
            var allowInline = parameters.GetValue("AllowInline", true);
            var silent = parameters.GetValue("Silent", true);

            var newName = parameters.GetValue<string>("NewName", null);
            if (newName != null)
            {
                // We have an affirmitively passed name and do not have to query it from the user. 
                var changeMap = this.ComputeRequiredChanges(functionToRename, newName, renameExtDeclarations);
                this.refactoringManager.MakeChanges(changeMap, silent);
                return;
            }

            // Inline editing is used only when every occurrence is in this document and no
            // external declaration needs changing, since those sit in .dat files that the inline
            // edit does not reach.
            if (allowInline && this.InlineRenamePossible(functionToRename, context.Path)
                && !(renameExtDeclarations && HasExtDeclarations(functionToRename)))
            {
                // Inline renaming in the current document is possible; do that.
                var changeMap = this.ComputeRequiredChanges(functionToRename, context.CurrentWord, renameExtDeclarations);
                // Changes are computed with the current word only to obtain occurrence positions;
                // the editor then edits all of them together as the user types.
                var krlEditor = (KrlEditor)context.GetService<TextEditor>();
                RenameInline(krlEditor, changeMap, context.CurrentWord);
                return;
            }

            // Cannot perform the refactoring inline, ask the user for additional information.
            var refactoringInfo = this.GetRefactoringInformationFromUser(context, functionToRename);
            // null means the dialog was cancelled, so nothing is changed.
            if (refactoringInfo != null)
            {
                newName = refactoringInfo.Name;
                silent = refactoringInfo.Silent;
                var changeMap = this.ComputeRequiredChanges(functionToRename, newName, renameExtDeclarations);
                this.refactoringManager.MakeChanges(changeMap, silent);
            }
        }

        /// <summary>
        /// Executes the refactoring in the current context.
        /// </summary>
        public void Execute()
        {
            this.Execute(this.refactoringManager.CurrentContext<IKrlContext>());
        }

        /// <summary>
        /// Executes the refactoring with the specified parameters in the current context.
        /// </summary>
        public void Execute(IRefactoringParameters parameters)
        {
            this.Execute(this.refactoringManager.CurrentContext<IKrlContext>(), parameters);
        }

        /// <summary>
        /// Executes the refactoring in the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void Execute(IKrlContext context)
        {
            // Fresh parameters carry no NewName or Function, so the caret's function is used and
            // the inline or dialog paths apply.
            this.Execute(context, new RefactoringParameters());
        }

        /// <summary>
        /// Converts each change's line and column into a document offset; every segment spans
        /// currentWord.Length characters, regardless of the change's own replace length.
        /// </summary>
        private static IEnumerable<ISegment> GetSegments(TextDocument document, IEnumerable<ChangeBase> changeMap, string currentWord)
        {
            var result = new List<ISegment>();
            var wordLength = currentWord.Length;
            foreach (var line in changeMap)
            {
                var offset = document.GetOffset(line.Line, line.Column);
                var segment = new TextSegment { StartOffset = offset, Length = wordLength };
                result.Add(segment);
            }

            return result;
        }

        /// <summary>
        /// Runs once per inline rename: unsubscribes itself and turns code completion back on after
        /// RenameInline turned it off.
        /// </summary>
        private static void OnRenameCompleted(object sender, EventArgs e)
        {
            var multiSegmentChange = sender as MultiSegmentChange;
            if (multiSegmentChange != null)
            {
                multiSegmentChange.ChangeCompleted -= OnRenameCompleted;
                var editor = (KrlEditor)multiSegmentChange.Editor;
                editor.UseCodeCompletion = true;
            }
        }

        private static void RenameInline(KrlEditor krlEditor, IEnumerable<ChangeBase> changeMap, string currentWord)
        {
            if (krlEditor.GetService<MultiSegmentInputHandler>() != null)
            {
                // Inline renaming is already in progress, cannot perform multiple renames at once.
                return;
            }

            // The word segment under the caret is the one the user types into; the other segments
            // mirror it.
            var segments = krlEditor.GetWordParts();
            var cursorSegment = DocumentUtilitites.GetWordSegmentUnderCaret(krlEditor, segments);

            // Code completion stays off until ChangeCompleted fires and OnRenameCompleted restores
            // it.
            krlEditor.UseCodeCompletion = false;
            var change = MultiSegmentChange.Begin(krlEditor, cursorSegment, GetSegments(krlEditor.Document, changeMap, currentWord));
            // Typed characters listed in ForbiddenKrlCharacters are ignored during the edit.
            change.Ignore(MultiSegmentInputHandler.ForbiddenKrlCharacters);
            change.ChangeCompleted += OnRenameCompleted;
        }

        /// <summary>
        /// The list holds the definition's identifier first, then every call found with
        /// SearchScope.All, then external declarations. Each span is the old name's length, e.g.
        /// renaming Foo to Bar replaces 3 characters at each position.
        /// </summary>
        private IList<ChangeBase> ComputeRequiredChanges(IKrlFunction function, string newName, bool renameExtDeclarations)
        {
            IList<ChangeBase> result = new List<ChangeBase>();

            var change = new ReplaceChange(function.Module.SourcePath, function.Line, function.Id.Column, function.Name.Length, newName);
            result.Add(change);

            var calls = function.GetCalls(SearchScope.All);
            foreach (var call in calls)
            {
                change = new ReplaceChange(call.Module.SourcePath, call.Line, call.Column, call.FunctionName.Length, newName);
                result.Add(change);
            }

            // External declarations are searched only when requested and when the function belongs
            // to a module inside a model; each such change targets that module's .dat path.
            if (renameExtDeclarations && function.HasModule && function.Module.HasModel)
            {
                foreach (var module in function.Module.Model.GetModules())
                {
                    var decl = module.DeclarationList.GetDeclaration<IKrlExternalBase>(function.Name);
                    if (decl != null)
                    {
                        change = new ReplaceChange(module.DatPath, decl.Identifier.Line, decl.Identifier.Column, function.Name.Length, newName);
                        result.Add(change);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects lowercased names the new name must not take: functions in the current module's
        /// source and global functions of its model. A function without a module also adds its own
        /// name.
        /// </summary>
        private HashSet<string> GetExistingFunctions(IKrlContext context, IKrlFunction functionToRename)
        {
            var existingFunctionNames = new HashSet<string>();
            if (context.CurrentModule != null && context.CurrentModule.HasSourceFile())
            {
                AddExistingFromContext(context, existingFunctionNames);
            }

            if (!functionToRename.HasModule)
            {
                var lowerredFunctionName = functionToRename.Name.ToLowerInvariant();
                if (!existingFunctionNames.Contains(lowerredFunctionName))
                {
                    existingFunctionNames.Add(lowerredFunctionName);
                }
            }

            return existingFunctionNames;
        }

        /// <summary>
        /// Expects CurrentModule to have a source file; names are lowercased so the later lookup
        /// ignores case.
        /// </summary>
        private static void AddExistingFromContext(IKrlContext context, HashSet<string> existingNames)
        {
            foreach (var function in context.CurrentModule.SourceFile.GetFunctions())
            {
                var lowerredFunctionName = function.Name.ToLowerInvariant();
                if (!existingNames.Contains(lowerredFunctionName))
                {
                    existingNames.Add(lowerredFunctionName);
                }
            }

            if (context.CurrentModule.HasModel)
            {
                var modelGlobalFunctions = context.CurrentModule.Model.GetFunctions().Where(f => f.Global);
                foreach (var function in modelGlobalFunctions)
                {
                    var lowerredFunctionName = function.Name.ToLowerInvariant();
                    if (!existingNames.Contains(lowerredFunctionName))
                    {
                        existingNames.Add(lowerredFunctionName);
                    }
                }
            }
        }

        /// <summary>
        /// Resolution order: an identifier that names a function definition returns that function;
        /// an identifier inside a call returns the called function, which may be null; otherwise
        /// the current element itself when it is a function.
        /// </summary>
        private IKrlFunction GetFunction(IKrlContext context)
        {
            var currentIdentifier = context.CurrentElement as IKrlIdentifier;
            if (currentIdentifier != null)
            {
                var function = currentIdentifier.Parent as IKrlFunction;
                if (function != null)
                {
                    return function;
                }

                var call = currentIdentifier.Parent as IKrlCall;
                if (call != null)
                {
                    return call.GetCalledFunction();
                }
            }

            return context.CurrentElement as IKrlFunction;
        }

        private RenameInfo GetRefactoringInformationFromUser(IKrlContext context, IKrlFunction function)
        {
            // Silent starts from the last accepted choice kept in lastUserDecision.
            var renameDialog = new RenameDialog(Resources.RenameFunctionTitle, function.Name)
            {
                Silent = lastUserDecision,
                ShowInTaskbar = false,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            var existingFunctionNames = this.GetExistingFunctions(context, function);

            // Each rule returns null when the name is acceptable, or the message to show. This one
            // rejects the current name in any casing, e.g. FOO for Foo.
            renameDialog.AddValidationRule(
                s =>
                {
                    if (!s.Equals(function.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return null;
                    }

                    return Resources.NameEqualsCurrentName;
                });

            renameDialog.AddValidationRule(
                s =>
                {
                    // Function names are case insensitive; therefore, we have to consider that.
                    if (!existingFunctionNames.Contains(s.ToLowerInvariant()))
                    {
                        return null;
                    }

                    return Resources.FunctionAlreadyExists;
                });

            // Lastly the name must match the KRL name pattern.
            renameDialog.AddValidationRule(
                s =>
                {
                    if (KrlRegularExpressions.ValidNameRegex.IsMatch(s))
                    {
                        return null;
                    }

                    return Resources.NoValidKrlName;
                });

            var result = this.refactoringManager.ShowDialog(renameDialog);
            // ShowDialog gives a nullable bool, so only an explicit true accepts; false or null
            // count as cancel.
            if (result == true)
            {
                lastUserDecision = renameDialog.Silent;
                return new RenameInfo { Name = renameDialog.SelectedName, Silent = renameDialog.Silent };
            }

            return null;
        }

        /// <summary>
        /// True when any module of the model declares an external with the function's name; a
        /// function without a module or model has none.
        /// </summary>
        private static bool HasExtDeclarations(IKrlFunction function)
        {
            if (!function.HasModule || !function.Module.HasModel)
            {
                return false;
            }

            return function.Module.Model.GetModules()
                .Any(m => m.DeclarationList.GetDeclaration<IKrlExternalBase>(function.Name) != null);
        }

        /// <summary>
        /// Inline rename needs the definition and every call to lie in currentPath, compared
        /// ignoring case; a single call in another file returns false.
        /// </summary>
        private bool InlineRenamePossible(IKrlFunction function, string currentPath)
        {
            var modelPath = function.Module.SourcePath;
            if (!string.Equals(currentPath, modelPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var calls = function.GetCalls(SearchScope.All);
            foreach (var call in calls)
            {
                if (!string.Equals(currentPath, call.Module.SourcePath, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
