/*
 * Runs a snippet's macros while the snippet is being inserted or after it has been completed. The
 * constructor splits the macro descriptions by MacroType and subscribes to the snippet's Inserting
 * or Completed event only for groups that are not empty. On each event, Execute turns every
 * description in the group into an ISnippetMacro, caches it per description object and runs it
 * against the insertion context and the snippet. A failure stops the rest of the group, is
 * reported at the text area and is logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ICSharpCode.AvalonEdit.Snippets;
using JetBrains.Annotations;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Snippets.Macros;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Common.Snippets
{
    using Resources = BelneVel.Editors.Properties.Resources;
    using Snippet = ICSharpCode.AvalonEdit.Snippets.Snippet;
    internal class MacroExecutionHandler
    {
        #region Non-public members

        private readonly IList<MacroDescription> completionMacros;
        private readonly IList<MacroDescription> insertionMacros;
        private readonly Snippet snippet;

        /// <summary>
        /// Creates a snippet macro.
        /// </summary>
        private static ISnippetMacro CreateMacro(MacroDescription macroDescription)
        {
            // Content that names a type Type.GetType can load is instantiated through that type's
            // parameterless constructor. Any other content is handed to MacroCompiler.Compile.
            Type type = GetMacroType(macroDescription.MacroContent);

            return type == null
                ? new MacroCompiler().Compile<ISnippetMacro>(macroDescription.MacroContent)
                : CreateMacro<ISnippetMacro>(type);
        }

        /// <summary>
        /// Creates a snippet macro.
        /// </summary>
        [CanBeNull]
        private static T CreateMacro<T>([NotNull] Type type) where T : class
        {
            // The as cast yields null when the created object is not a T.
            return Activator.CreateInstance(type) as T;
        }

        /// <summary>
        /// Gets the type of a snippet macro.
        /// </summary>
        [CanBeNull]
        private static Type GetMacroType([NotNull] string macroTypeName)
        {
            try
            {
                // With throwOnError set to false, an unknown name returns null. The catch maps any
                // exception GetType still throws to null as well, so the caller falls back to
                // compiling the content.
                return Type.GetType(macroTypeName, false);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Executes macros.
        /// </summary>
        private void Execute(IInsertionContext insertionContext, [NotNull] IList<MacroDescription> macroDescriptions)
        {
            try
            {
                foreach (MacroDescription description in macroDescriptions)
                {
                    ISnippetMacro macro;

                    // MacroDescription does not override Equals or GetHashCode, so the cache is
                    // keyed by instance. Each description object is instantiated or compiled once
                    // and reused every later time the snippet raises the event.
                    if (!macroCache.TryGetValue(description, out macro))
                    {
                        macro = CreateMacro(description);
                        macroCache[description] = macro;
                    }

                    // Macros run in list order, each receiving the same context and the snippet.
                    macro.Execute(insertionContext, snippet);
                }
            }
            catch (MacroException exception)
            {
                // A MacroException's own message is shown to the user, while any other exception
                // shows a generic resource text. In both cases the full exception is logged, and
                // the macros after the failing one do not run for this event.
                InsightMessage.ShowError(insertionContext.TextArea, exception.Message);
                TraceLog.Error(exception.ToString());
            }
            catch (Exception exception)
            {
                InsightMessage.ShowError(insertionContext.TextArea, Resources.UnknownErrorDuringMacroExecution);
                TraceLog.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Is called when a snippet is completed. The macro is executed.
        /// </summary>
        private void OnSnippetCompleted(object sender, SnippetCompletionEventArgs e)
        {
            Execute(e.Context, completionMacros);
        }

        /// <summary>
        /// Is called when a snippet is being inserted. The macro is executed.
        /// </summary>
        private void OnSnippetInserting(object sender, SnippetInsertionEventArgs e)
        {
            Execute(e.Context, insertionMacros);
        }

        #endregion

        /// <summary>
        /// Creates a macro execution handler.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "snippets is checked.")]
        public MacroExecutionHandler([NotNull] Snippet snippet, IList<MacroDescription> macros)
        {
            if (snippet == null)
            {
                throw new ArgumentNullException("snippet");
            }

            this.snippet = snippet;
            // Descriptions whose Type is neither Completion nor Insertion are dropped and never
            // run. ToArray fixes both groups, so later changes to the passed list have no effect.
            // A null list makes Where throw ArgumentNullException.
            completionMacros = macros.Where(m => m.Type == MacroType.Completion).ToArray();
            insertionMacros = macros.Where(m => m.Type == MacroType.Insertion).ToArray();
            // Subscribing gives the snippet a reference to this handler, which keeps the handler
            // alive as long as the snippet is. An event is hooked only when its group has
            // something to run.
            if (completionMacros.Any())
            {
                snippet.Completed += OnSnippetCompleted;
            }
            if (insertionMacros.Any())
            {
                snippet.Inserting += OnSnippetInserting;
            }
        }

        /// <summary>
        /// Cache for already created macros.
        /// </summary>
        private readonly IDictionary<MacroDescription, ISnippetMacro> macroCache = new Dictionary<MacroDescription, ISnippetMacro>();
    }
}
