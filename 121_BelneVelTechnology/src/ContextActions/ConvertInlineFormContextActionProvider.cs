/*
 * Supplies convert-mode inline form actions when the caret line opens a fold. The iterator is
 * lazy, so nothing runs until the caller enumerates it. It yields nothing if the line check fails
 * or the file has no technology handler. Otherwise it asks the manager for grouped inline forms
 * that support conversion. Each non-null entry is wrapped in an InlineFormContextAction set to
 * Convert that shares the one handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Krl.ContextActions;
using BelneVel.Krl2.Contracts;
using ICSharpCode.AvalonEdit;

namespace BelneVel.Technology.ContextActions
{
    public class ConvertInlineFormContextActionProvider : IContextActionsProvider
    {
        private readonly IInlineFormManager inlineFormManager;
        private readonly ITechnologyHandlerManager technologyHandlerManager;

        /// <exception cref="ArgumentNullException"/>
        public ConvertInlineFormContextActionProvider(
            [NotNull] IInlineFormManager inlineFormManager,
            [NotNull] ITechnologyHandlerManager technologyHandlerManager)
        {
            this.inlineFormManager = inlineFormManager ?? throw new ArgumentNullException(nameof(inlineFormManager));
            this.technologyHandlerManager = technologyHandlerManager
                                            ?? throw new ArgumentNullException(nameof(technologyHandlerManager));
        }

        public IEnumerable<IContextAction> GetAvailableActions(EditorContext context)
        {
            if (!this.IsAvailable(context))
            {
                yield break;
            }

            var technologyHandler = this.technologyHandlerManager.GetTechnologyHandler(context.Path);
            if (technologyHandler == null)
            {
                yield break;
            }

            // ToArray takes a snapshot of the manager's result before the loop yields, so the
            // query runs once per enumeration.
            var availableInlineForms = this.inlineFormManager.GetGroupedInlineForms(context.Path, InlineFormActions.Convert).ToArray();

            foreach (var availableInlineForm in availableInlineForms)
            {
                // The manager's grouped results are allowed to contain null items, which are
                // skipped here.
                if (availableInlineForm == null)
                {
                    continue;
                }

                var value = availableInlineForm;
                yield return new InlineFormContextAction(value, technologyHandler) { Convert = true };
            }
        }

        /// <summary>
        /// Only a fold start qualifies, not an end fold. For example "  ;Fold PTP" passes after
        /// trimming, while ";ENDFOLD" or a blank line does not.
        /// </summary>
        public bool IsAvailable(EditorContext context)
        {
            var line = context.Editor.Document.GetLineByNumber(context.CaretLine);
            var text = context.Editor.Document.GetText(line);
            return text.TrimStart(' ', '\t').StartsWith(";fold", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
