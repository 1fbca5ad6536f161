/*
 * Saves a text editor's contents to disk. Given a TextEditorControl whose document URI is a file
 * URI, it overwrites that local path with the editor text; any other context is ignored.
 */
using Syritia.Components;
using Syritia.Text;
using System.IO;

namespace Syritia.Text.Internal.Text
{
    internal class SaveCommand : Command
    {
        internal SaveCommand()
        {
            this.OriginalName = "File.Save";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            TextEditorControl? toSave = context as TextEditorControl;

            if (toSave is not null && toSave.DocumentUri is not null && toSave.DocumentUri.IsFile)
            {
                using StreamWriter sw = new StreamWriter(toSave.DocumentUri.LocalPath);
                sw.Write(toSave.Text);
            }
        }
    }
}
