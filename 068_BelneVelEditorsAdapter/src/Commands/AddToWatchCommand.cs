/*
 * Adds a variable to the debugger's watch list from the KRL editor and then shows the watch
 * window. A non-empty single-line selection is taken as the variable text as written. With no
 * selection, the data identifier under the caret is resolved from the module's parsed KRL file,
 * using its .dat or source part to match the editor's file. GetCommandState checks the same two
 * cases, so the command is enabled only where OnExecute can add something. Both cases require a
 * debugger variable service.
 */
using Syritia.Components;
using Syritia.UIFramework;
using ICSharpCode.AvalonEdit.Editing;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.Debugging;
using BelneVel.Debugging.Watch;
using BelneVel.Contracts.DataAccess;
using BelneVel.Editors.Common;
using System.IO;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.EditorsAdapter.Common.Debugging;
using BelneVel.EditorsAdapter.Properties;
using BelneVel.Editors.Krl;

namespace BelneVel.EditorsAdapter.Commands
{
    public class AddToWatchCommand : TextEditorCommand
    {
        public AddToWatchCommand(IUIFramework2 uiFramework2) 
            : base(uiFramework2)
        {
            this.OriginalName = "KrlEditor.AddToWatch";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            IVariableService variableService;
            if (base.CurrentEditor == null || !base.TryGetDebuggerVariableService(out variableService))
            {
                return CommandStates.Disabled;
            }
            Selection selection = base.CurrentEditor.TextArea.Selection;
            if (!selection.IsEmpty)
            {
                // A selection across several lines cannot name one variable, so it disables the
                // command. Any single-line selection enables it without parsing.
                return selection.IsMultiline ? CommandStates.Disabled : CommandStates.Enabled;
            }
            IKrlFile krlFile = this.GetKrlFile();
            if (krlFile == null)
            {
                return CommandStates.Disabled;
            }
            // test if we have a data identifier in this line
            if (!DataIdentifierLogic.HasIdentifier(krlFile, base.CurrentEditor.TextArea.Caret.Line, base.CurrentEditor.TextArea.Caret.Column))
                return CommandStates.Disabled;
            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            IVariableService variableService;
            if (!base.TryGetDebuggerVariableService(out variableService))
            {
                return;
            }
            LandaliaTextEditor currentEditor = base.CurrentEditor;
            // Tooltips are closed only for a KrlEditor; other editors pass through unchanged.
            this.CloseTooltips(currentEditor);
            if (!currentEditor.TextArea.Selection.IsEmpty && !currentEditor.TextArea.Selection.IsMultiline)
            {
                // The selected text is used as written. Its scope is "/R1/" plus the file name
                // without extension, e.g. FilePath C:\Prj\Main.src gives /R1/Main.
                VariableDescription variable = variableService.CreateVariableDescription(currentEditor.SelectedText, "/R1/" + Path.GetFileNameWithoutExtension(currentEditor.FilePath));
                variableService.AddVariable(variable);
            }
            else
            {
                IKrlFile krlFile = this.GetKrlFile();
                if (krlFile == null)
                {
                    return;
                }
                DataIdentifier identifier;
                if (DataIdentifierLogic.TryGetIdentifier(krlFile, base.CurrentEditor.TextArea.Caret.Line, base.CurrentEditor.TextArea.Caret.Column, out identifier))
                {
                    // Here both name and path come from the parsed identifier instead of from the
                    // file name.
                    variableService.AddVariable(new VariableDescription(identifier.Name, identifier.Path));
                }
            }
            // Reached after either branch, including when no identifier was found at the caret.
            ForceWatchWindowVisible();
        }


        private void ForceWatchWindowVisible()
        {
            IControlBarFrame2 controlFrame;
            // The watch window is looked up under the key "WatchWindow1". If no frame is
            // registered there, nothing is shown and no error is raised.
            if (UiFramework2.ControlBarFrameDictionary.TryGetValue("WatchWindow1", out controlFrame))
            {
                controlFrame.Visible = true;
            }
        }

        private void CloseTooltips(LandaliaTextEditor editor)
        {
            var wvEditor = editor as KrlEditor;
            if (wvEditor != null)
            {
                wvEditor.CloseToolTips();
            }
        }

        /// <summary>
        /// Returns null when the current editor is not a KrlEditor or its model manager has no
        /// module for the file.
        /// </summary>
        private IKrlFile GetKrlFile()
        {
            KrlEditor krlEditor = base.CurrentEditor as KrlEditor;
            var module = krlEditor?.KrlModelManager.GetModule(krlEditor.FilePath);
            if (module == null)
            {
                return null;
            }
            // A .dat path selects the module's data part; any other path selects its source part.
            if (krlEditor.FilePath.IsDatFile())
            {
                return module.DatFile;
            }
            return module.SourceFile;
        }
    }
}
