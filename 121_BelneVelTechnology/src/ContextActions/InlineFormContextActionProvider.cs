/*
 * Supplies actions for creating inline forms when the caret sits on an empty or whitespace-only
 * line. It fetches the file's technology handler and the grouped inline forms that support new or
 * change. If any forms exist and the handler holds data from a previous form, a repeat-last action
 * is yielded first. Each non-null form flagged New then becomes a new-mode
 * InlineFormContextAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit;
using JetBrains.Annotations;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Krl.ContextActions;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Technology.ContextActions
{
    public class InlineFormContextActionProvider : IContextActionsProvider
    {
        private readonly IInlineFormManager inlineFormManager;
        private readonly ITechnologyHandlerManager technologyHandlerManager;

        public InlineFormContextActionProvider(
            [NotNull] IInlineFormManager inlineFormManager,
            [NotNull] ITechnologyHandlerManager technologyHandlerManager)
        {
            this.inlineFormManager = inlineFormManager ?? throw new ArgumentNullException(nameof(inlineFormManager));
            this.technologyHandlerManager = technologyHandlerManager
                                            ?? throw new ArgumentNullException(nameof(technologyHandlerManager));
        }

        public IEnumerable<IContextAction> GetAvailableActions(EditorContext context)
        {
            if (!IsAvailable(context))
            {
                yield break;
            }

            var technologyHandler = this.technologyHandlerManager.GetTechnologyHandler(context.Path);
            var inlineForms = this.inlineFormManager.GetGroupedInlineForms(context.Path, InlineFormActions.NewOrChange)
                .ToArray();
            // Any counts every entry, including nulls and change-only forms, so the repeat-last
            // action can appear even when no new-mode entries follow.
            if (inlineForms.Any() && technologyHandler.HasLastInlineFormData())
            {
                yield return new LastInlineFormContextAction(technologyHandler);
            }

            // A form whose Actions is Change alone (2) gives 2 & 1 = 0 and is skipped.
            foreach (var child in inlineForms.Where(x => x != null && (x.Actions & InlineFormActions.New) == InlineFormActions.New))
            {
                var value = child;
                yield return new InlineFormContextAction(value, technologyHandler);
            }
        }

        private bool IsAvailable(EditorContext context)
        {
            // The line is found from the caret offset, so a caret at the end of a line of spaces
            // still counts as blank.
            var line = context.Editor.Document.GetLineByOffset(context.CaretOffset);
            var text = context.Editor.Document.GetText(line);
            return string.IsNullOrWhiteSpace(text);
        }
    }
}
