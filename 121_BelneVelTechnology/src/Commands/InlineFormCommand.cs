/*
 * Turns an inline form description into an application command that is always enabled and, when
 * run, opens a new inline form in the current editor. The constructor stores the description and
 * takes DisplayName from it. Execute looks up the editor through the application service locator
 * at call time. It then hands InlineFormRenderer.OpenNew two delegates built from the
 * description's Provider, Command and Variant: one displays the form and one checks whether it can
 * open.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Technology.InlineFormHandling;

namespace BelneVel.Technology.Commands
{
    internal class InlineFormCommand : CommandInfo
    {
        private readonly IInlineFormDescription inlineFormElement;

        /// <exception cref="System.ArgumentNullException"/>
        public InlineFormCommand([NotNull] IInlineFormDescription inlineFormElement)
        {
            this.inlineFormElement = inlineFormElement ?? throw new ArgumentNullException(nameof(inlineFormElement));

            string guid;
            // A fresh GUID string serves as both OriginalName and SystemName, so two commands
            // built from the same description still get distinct system names.
            this.OriginalName = guid = Guid.NewGuid().ToString();
            this.SystemName = guid;
            this.DisplayName = inlineFormElement.DisplayName;
        }

        public override CommandStates GetCommandState(string windowContext, object activeWindowControl, params object[] parameters)
        {
            // No check is made here; whether the form can actually open is decided later by the
            // CanOpenInlineForm delegate passed in Execute.
            return CommandStates.Enabled;
        }

        public override void Execute(string windowContext, object activeWindowControl, params object[] parameters)
        {
            var editorEnvironment = TheApplication.GetService<IEditorEnvironment>();
            var textEditor = editorEnvironment.CurrentEditor;

            InlineFormRenderer.OpenNew(textEditor,
                t => t.DisplayInlineForm(
                        this.inlineFormElement.Provider,
                        this.inlineFormElement.Command,
                        this.inlineFormElement.Variant, null, null, false, false, null),
                t => t.CanOpenInlineForm(
                        this.inlineFormElement.Provider,
                        this.inlineFormElement.Command,
                        this.inlineFormElement.Variant, false));
        }
    }
}
