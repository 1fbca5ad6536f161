namespace BelneVel.Editors.Common.Refactoring
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Commands;
    using Contracts;
    using Editors.Clipboard.Data;
    using Editors.Krl.Refactoring;
    using JetBrains.Annotations;
    using Krl2.Contracts;
    using Properties;

    /// <summary>
    /// A refactoring that adjust all used variables
    /// </summary>
    public class MotionPasteRefactoring : IMotionPasteRefactoring
    {
        #region Constants

        private const string FilePathParameter = "FilePath";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;
        private const string PasteDataParameter = "PasteData";
        private const string TextParameter = "TextToPaste";
        private const string TransformAllowedParameter = "Transform";
        private const string TransformOnDemandParameter = "OnDemand";

        #endregion

        #region Fields

        private readonly IEditorEnvironment environment;
        private readonly IRefactoringManager refactoringManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionPasteRefactoring"/> class.
        /// </summary>
        /// <param name="refactoringManager">The refactoring manager.</param>
        /// <param name="environment">The editor environment.</param>
        public MotionPasteRefactoring(IRefactoringManager refactoringManager, IEditorEnvironment environment)
        {
            this.refactoringManager = refactoringManager;
            this.environment = environment;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether this refactoring can be executed.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>
        /// <c>true</c> if this refactoring can be executed; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecute(IKrlContext context)
        {
            return CanExecute(context, new RefactoringParameters());
        }

        /// <summary>
        /// Determines whether this refactoring can be executed.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        /// <c>true</c> if this refactoring can be executed; otherwise, <c>false</c>.
        /// </returns>
        public bool CanExecute(IKrlContext context, IRefactoringParameters parameters)
        {
            return context.CurrentModel != null && context.CurrentModule != null;
        }

        /// <summary>
        /// Executes this refactoring with the given context and parmeters.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        public void Execute(IKrlContext context, IRefactoringParameters parameters)
        {
            var changes = new List<ChangeBase>();
            var text = parameters.GetValue(TextParameter, string.Empty);

            // When transformation is off or no clipboard data came with the paste, the text goes
            // in unchanged as a single paste change.
            if (!IsRefactoringAllowed(parameters) || !parameters.Contain(PasteDataParameter))
            {
                changes.Add(new PasteTextChange(context.Path, text));
            }
            else
            {
                var data = parameters.GetValue<MotionClipoardData>(PasteDataParameter);
                changes.AddRange(ComputeRequiredChanges(text, data, context));
            }
            
            // Declaration inserts come before the usage paste in the list, because
            // ComputeRequiredChanges yields them in that order.
            this.refactoringManager.MakeChanges(changes, false, false, true);
        }

        /// <summary>
        /// Executes this refactoring with the given context
        /// </summary>
        /// <param name="context">The context.</param>
        /// <remarks>This is not supported</remarks>
        /// <exception cref="System.NotSupportedException"></exception>
        public void Execute(IKrlContext context)
        {
            throw new NotSupportedException("Executing the refactoring without parameters is not supported");
        }

        /// <summary>
        /// Executes this refactoring.
        /// </summary>
        /// <remarks>This is not supported</remarks>
        /// <exception cref="System.NotSupportedException"></exception>
        public void Execute()
        {
            throw new NotSupportedException("Executing the refactoring without parameters is not supported");
        }

        /// <summary>
        /// Executes this refactoring with the given parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void Execute(IRefactoringParameters parameters)
        {
            this.Execute(this.refactoringManager.CurrentContext<IKrlContext>(), parameters);
        }

        /// <summary>
        /// Computes the required changes.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="data">The data.</param>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">data</exception>
        internal static IEnumerable<ChangeBase> ComputeRequiredChanges(string text,
            [NotNull] MotionClipoardData data, IKrlContext context)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // The text is split on the platform newline only, so pasted text with other line
            // endings stays as one line.
            var lines = Split(text);
            var module = context.CurrentModule;

            using (var finder = new KrlVariableNameFinder(module))
            {
                // Duplicate names across statements are collapsed, so each variable is looked up
                // once in the finder.
                var variableList = data.Statements.SelectMany(s => s.Variables).Select(x => x.Name).Distinct().ToList();
                // The finder maps each copied name to the name it gets in this module; each map
                // entry drives one rename.
                var tokens = finder.GetNames(variableList);
                // Declarations are de-duplicated by their text, so two statements sharing one
                // declaration insert it once.
                var declarations = data.Statements.SelectMany(s => s.Variables).Select(v => v.Declaration).Distinct().ToList();

                // Declarations are yielded first, and the finder stays open until the caller has
                // enumerated both loops.
                foreach (var change in ComputeDeclarationChanges(declarations, tokens, module))
                {
                    yield return change;
                }

                foreach (var change in ComputeUsageChanges(lines, tokens, module.SourcePath))
                {
                    yield return change;
                }
            }
        }

        /// <summary>
        /// Creates the parameters.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="behavior">The behavior.</param>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        internal static IRefactoringParameters CreateParameters(MotionClipoardData data, CopyPasteBehavior behavior, string text)
        {
            var parameters = new RefactoringParameters();

            // Every behaviour except Never allows the transform; only OnDemand makes
            // IsRefactoringAllowed ask the user.
            parameters.AddParameter(TransformAllowedParameter, behavior != CopyPasteBehavior.Never);
            parameters.AddParameter(TransformOnDemandParameter, behavior == CopyPasteBehavior.OnDemand);

            parameters.AddParameter(TextParameter, text);

            if (data != null)
            {
                parameters.AddParameter(PasteDataParameter, data);
                // The file path is stored only when clipboard data exists; without data, Execute
                // falls back to a plain paste.
                parameters.AddParameter(FilePathParameter, data.FilePath);
            }

            return parameters;
        }

        internal static IList<string> Split(string text)
        {
            // The newline is used as a regex pattern, which matches literally because CR and LF
            // are not metacharacters.
            return Regex.Split(text, Environment.NewLine);
        }

        /// <summary>
        /// Computes the declaration changes.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="tokens">The tokens.</param>
        /// <param name="module">The module.</param>
        /// <returns></returns>
        private static IEnumerable<ChangeBase> ComputeDeclarationChanges(IList<string> lines,
            Dictionary<string, string> tokens, IKrlModule module)
        {
            // Every new declaration is inserted at the line of the last existing declaration, so
            // the module must have at least one declaration or Last throws.
            var lineNumber = module.DeclarationList.Last().Line;

            foreach (var token in tokens)
            {
                // A declaration line that mentions several mapped names is inserted once per
                // matching name, and each copy renames only that one name.
                foreach (var line in lines)
                {
                    var oldValue = token.Key;
                    var newValue = token.Value;

                    // The name goes into the pattern unescaped, so the word boundaries assume it
                    // is a plain identifier.
                    if (Regex.IsMatch(line, string.Format(@"\b{0}\b", oldValue), Options))
                    {
                        var change = new InsertLineChange(module.DatPath, lineNumber, Regex.Replace(line,
                            string.Format(@"\b{0}\b", oldValue), newValue, Options), true);

                        yield return change;
                    }
                }
            }
        }

        /// <summary>
        /// Computes the usage changes.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <param name="tokens">The tokens.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private static IEnumerable<ChangeBase> ComputeUsageChanges(IList<string> lines,
            Dictionary<string, string> tokens, string path)
        {
            var builder = new System.Text.StringBuilder();

            foreach (var l in lines)
            {
                var line = l;
                
                foreach (var token in tokens)
                {
                    var oldValue = token.Key;
                    var newValue = token.Value;

                    // Each rename applies to the line produced by the earlier ones, so a new name
                    // that equals a later old name is renamed again.
                    line = Regex.Replace(line, string.Format(@"\b{0}\b", oldValue), newValue, Options);

                    // The point name in a fold line is the variable name without its first letter,
                    // for example XP1 gives P1, so that shorter form is renamed as well. The check
                    // is case-sensitive.
                    if (token.Key.StartsWith("X") || token.Key.StartsWith("P"))
                    {
                        oldValue = token.Key.Substring(1);
                        newValue = token.Value.Substring(1);
                        line = Regex.Replace(line, string.Format(@"\b{0}\b", oldValue), newValue, Options);
                    }
                }

                // AppendLine adds a newline after the last line too, so the pasted text ends with
                // one more line break than the input.
                builder.AppendLine(line);
            }

            yield return new PasteTextChange(path, builder.ToString());
        }

        private bool IsRefactoringAllowed(IRefactoringParameters parameters)
        {
            // A missing Transform parameter counts as allowed, and a missing OnDemand parameter
            // counts as asking, so the user is asked by default.
            if (!parameters.GetValue(TransformAllowedParameter, true))
            {
                return false;
            }

            var onDemand = parameters.GetValue(TransformOnDemandParameter, true);
            var messageBox = environment.GetMessageBox();
            var title = Resources.DuplicateMotionPointsTitle;
            var message = Resources.DuplicateMotionPointsDescription;

            // The message box appears only in OnDemand mode, and any answer other than Yes pastes
            // the text unchanged.
            return !onDemand || messageBox.Show(message, title, MessageType.Question, MessageButton.YesNo) == MessageResult.Yes;
        }

        #endregion
    }
}
