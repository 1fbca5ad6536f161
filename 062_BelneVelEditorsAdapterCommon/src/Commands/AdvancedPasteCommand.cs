/*
 * Editor command named Edit.AdvancedPaste that calls Show on the clipboard provider taken from the
 * current editor's environment. It is enabled only while that provider has a clipboard manager
 * holding at least one entry.
 */
namespace BelneVel.EditorsAdapter.Common.Commands
{
    using System.Linq;
    using Syritia.Components;
    using Syritia.UIFramework;
    using BelneVel.Editors;
    using BelneVel.Editors.Clipboard;
    using Editors.Common;

    public class AdvancedPasteCommand : TextEditorCommand
    {
        public AdvancedPasteCommand(IUIFramework2 uiFramework2)
            : base(uiFramework2)
        {
            this.OriginalName = "Edit.AdvancedPaste";
        }

        public IClipboardProvider ClipboardProvider
        {
            get
            {
                if (this.CurrentEditor != null)
                {
                    // Yields null when there is no current editor or its environment does not
                    // implement IClipboardProvider, so every caller checks for null first.
                    IClipboardProvider clipboardProvider = this.CurrentEditor.EditorEnvironment as IClipboardProvider;
                    if (clipboardProvider != null)
                    {
                        return clipboardProvider;
                    }                    
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the state of the command.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">Additional parameters.</param>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The property is resolved again on each read, so every check queries the current
            // editor anew; Any stops enumerating GetAll after the first item.
            if (this.ClipboardProvider != null && this.ClipboardProvider.ClipboardManager != null
                && this.ClipboardProvider.ClipboardManager.GetAll().Any())
            {
                return CommandStates.Enabled;
            }
            
            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Unlike the state check, execution does not require the clipboard manager to hold any
            // entries.
            if (this.ClipboardProvider != null && this.ClipboardProvider.ClipboardManager != null)
            {
                this.ClipboardProvider.Show();
            }
        }
    }
}
