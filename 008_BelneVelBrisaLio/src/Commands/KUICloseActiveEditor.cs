/*
 * Exposes a command that closes whichever editor the UI framework reports as current. The
 * framework is looked up once from the service provider, but the current editor is read again on
 * each state check and on each execution.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.BrisaLio.Commands
{
    public class KUICloseActiveEditor : DynamicUICommand
    {
        private readonly IUIFramework2 uiFramework;

        public KUICloseActiveEditor(IServiceProvider serviceProvider)
        {
            uiFramework = serviceProvider.GetService(typeof(IUIFramework2)) as IUIFramework2;
            OriginalName = "BrisaLio.CloseActiveEditor";
        }

        /// <summary>
        /// Also rewrites the label and tooltip each time it is polled, inserting the editor's
        /// Caption into both. With no editor, both fall back to one default text and the command is
        /// disabled.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var currentEditor = uiFramework.CurrentEditor;

            if (currentEditor == null)
            {
                DisplayName = ToolTipText = Properties.Resources.CloseActiveEditorDefault;
            }
            else
            {
                DisplayName = string.Format(Properties.Resources.CloseActiveEditor, currentEditor.Caption);
                ToolTipText = string.Format(Properties.Resources.CloseActiveEditorToolTip, currentEditor.Caption);
            }

            return currentEditor != null ? CommandStates.Enabled : CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var currentEditor = uiFramework.CurrentEditor;
            if (currentEditor != null)
            {
                currentEditor.Close();
            }
        }
    }
}
