using System;
using System.Diagnostics.CodeAnalysis;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.ObjectStore;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common;
using BelneVel.EditorsAdapter.Common.Commands;
using BelneVel.AtomsServices.Commands;

namespace BelneVel.EditorsAdapter.Commands
{
    public class LocateInSolutionCommand : TextEditorCommand
    {
        public LocateInSolutionCommand(IUIFramework2 uiFramework2)
            : base(uiFramework2)
        {
            this.OriginalName = "TextEditor.LocateInSolution";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // we can only decide about the availability at execution time
            if (this.CurrentEditor == null)
            {
                return CommandStates.Disabled;
            }

            // Enabled whenever an editor is open; whether a target can be resolved is only known
            // once GetUri runs.
            var output = CommandStates.Enabled;

            return output;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            try
            {
                // get correct parameter if there is a parameter, otherwise take current editor file

                Uri uri = this.GetUri(parameters);

                // GetUri returns null when there is neither a Uri parameter nor an open editor.
                this.UiFramework2.Jump(uri, null);
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catched general exception occurs by testing arbitrary given paths.")]
        private static bool IsRepositoryFilePath(string filePath)
        {
            if (filePath == null)
            {
                return false;
            }

            try
            {
                // An absolute path such as C:\Prj\Main.src parses as a file URI. A relative path
                // throws UriFormatException, and the method then returns false.
                var uri = new Uri(filePath);
                return uri.IsFile;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }

        private Uri GetUri(object[] parameters)
        {
            // get parameter of the arguments
            Uri output = null;
            if (parameters != null && parameters.Length > 0)
            {
                // A first parameter of any other type leaves output null, so the editor's file is
                // used instead.
                output = parameters[0] as Uri;
                if (output != null && !output.ToString().StartsWith("filejump"))
                {
                    output = new Uri(new Uri("filejump://"), output);
                }
            }

            if (output == null)
            {
                LandaliaTextEditor editor = this.CurrentEditor;
                if (editor != null)
                {
                    // handle editor
                    if (IsRepositoryFilePath(editor.FilePath))
                    {
                        output = new Uri("filejump://" + editor.FilePath);
                    }
                    else
                    {
                        Uri uri = ExternalFilesUtilities.CreateArchiveFileUri(editor.FilePath);
                        output = new Uri("filejump://" + uri.ToString());
                    }
                }
            }

            return output;
        }
    }
}
