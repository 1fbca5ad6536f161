/*
 * Represents one inline form entry in either new or convert mode, chosen by the settable Convert
 * flag. The constructor copies Provider, Command, Variant and the title from the description.
 * IsExecutable requires a provider name and the matching action flag on the description. Execute
 * in convert mode may resolve a different provider through the handler's selector, then changes
 * the existing form through InlineFormRenderer.Change. In new mode it opens a fresh form with
 * OpenNew. Child actions are built lazily from the description's children and inherit the parent's
 * Convert mode.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.AvalonEdit;
using JetBrains.Annotations;
using BelneVel.Common.Technology;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Krl2.Contracts;
using BelneVel.Technology.Resources;
using InlineFormOpenReasons = BelneVel.Common.Technology.TechHandler2.InlineFormOpenReasons;
using TechHandler2 = BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Technology.ContextActions
{
    /// <summary>
    /// This is a context action for new and convert. The actions are either based on an
    /// item in the list (<see cref="IInlineFormManager"/>) oder as a child of the convert
    /// create directly by the <see cref="ConvertInlineFormContextActionProvider"/>.
    /// </summary>
    public class InlineFormContextAction : IContextAction
    {
        [NotNull]
        private readonly IInlineFormDescription description;
        private readonly TechHandler2.ITechnologyHandler technologyHandler;

        public InlineFormContextAction(
            [NotNull] IInlineFormDescription description,
            [NotNull] TechHandler2.ITechnologyHandler technologyHandler)
        {
            this.description = description ?? throw new ArgumentNullException(nameof(description));
            this.technologyHandler =
                technologyHandler ?? throw new ArgumentNullException(nameof(technologyHandler));

            Provider = description.Provider;
            Command = description.Command;
            Variant = description.Variant;

            Title = description.DisplayName;
        }

        public string Id => null;
        public string Title { get; }
        public int Priority { get; } = 10;

        public object Image
        {
            get
            {
                // Entries with a provider get the add icon; entries without one get the general
                // inline forms icon.
                return !string.IsNullOrEmpty(Provider)
                    ? TechnologyContextActionImages.InlineFormAdd
                    : TechnologyContextActionImages.InlineForms;
            }
        }

        /// <summary>
        /// This value is recomputed on every read from Provider, Convert and the description's
        /// flags.
        /// </summary>
        public bool IsExecutable => HasProviderAndCorrectAction();

        public void Execute(EditorContext context)
        {
            if (Convert)
            {
                // If no selector exists or resolution throws, the action's own Provider name is
                // used unchanged.
                var responsibleProvider = Provider;
                if (technologyHandler.IsProviderSelectorExisting(Provider))
                {
                    //Maybe the inline form depends on how files are named - TIA ilf (FILE_name.ilf / FILE_name(database).ilfconverter)
                    try
                    {
                        responsibleProvider = technologyHandler.GetProviderNameFromSelector(Provider);
                        // Lowercasing first makes the suffix removal case-insensitive; for example
                        // "Weld.IlfConverter" becomes "weld.ilfconverter" and then "weld". The
                        // whole name stays lowercase.
                        responsibleProvider =
                            responsibleProvider.ToLowerInvariant().Replace(".ilfconverter", string.Empty);
                    }
                    catch (InlineFormException e)
                    {
                        // The error is logged and shown at the text area, but execution continues
                        // with the unresolved provider.
                        DebugLogger.WriteError(e);
                        InsightMessage.ShowError(context.Editor.TextArea, e.Message);
                    }
                }

                // The open reasons tell the form it is opened for conversion; only this branch
                // passes them.
                var reasons = new InlineFormOpenReasons(TechHandler2.OpenActions.Convert, false);
                InlineFormHandling.InlineFormRenderer.Change(context.Editor,
                    t => t.DisplayInlineForm(responsibleProvider, Command, Variant, null, reasons, false, true, null),
                    t => t.CanOpenInlineForm(responsibleProvider, Command, Variant, true));
            }
            else
            {
                InlineFormHandling.InlineFormRenderer.OpenNew(context.Editor,
                    t => t.DisplayInlineForm(Provider, Command, Variant, null, null, false, false, null),
                    t => t.CanOpenInlineForm(Provider, Command, Variant, false));
            }
        }

        public void Reset()
        {
        }

        public IEnumerable<IContextAction> GetChildActions(EditorContext context)
        {
            foreach (var child in GetChildActions())
            {
                yield return child;
            }
        }

        internal IEnumerable<InlineFormContextAction> GetChildActions()
        {
            foreach (var child in description.Children)
            {
                // Children copy the parent's Convert value at the time of enumeration, so a whole
                // subtree stays in one mode.
                yield return new InlineFormContextAction(child, technologyHandler) { Convert = Convert };
            }
        }

        public string Command { get; }
        /// <summary>
        /// Settable so that providers can switch the mode through an object initializer after
        /// construction.
        /// </summary>
        public bool Convert { get; set; }
        public string Provider { get; }
        public string Variant { get; }

        private bool HasProviderAndCorrectAction()
        {
            if (string.IsNullOrEmpty(Provider))
            {
                // We need the provider name to call the correct inline form dll.
                return false;
            }

            if (Convert)
            {
                // The mask test needs the exact flag bit; for example Actions = New | Convert (5)
                // & Convert (4) gives 4, so it passes, while Change alone (2) gives 0.
                return (description.Actions & InlineFormActions.Convert) == InlineFormActions.Convert;
            }

            return (description.Actions & InlineFormActions.New) == InlineFormActions.New;
        }
    }
}
