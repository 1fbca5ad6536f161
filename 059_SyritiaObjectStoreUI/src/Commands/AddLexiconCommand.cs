/*
 * Lets the user choose one or more lexicon files, starting in the configured default catalog
 * directory, and adds each one to the open solution. Failures are reported per file. The command
 * is enabled under the same conditions as adding a catalog: an open solution that is not a catalog
 * converter.
 */
using System;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;

namespace Syritia.ObjectStoreUI.Commands
{
    public class AddLexiconCommand : ObjectStoreUICommand
    {
        public AddLexiconCommand(ObjectStoreUIComponent component) : base(component) {
            OriginalName = "AddLexicon";
        }
        public AddLexiconCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = FileTypes.FilterAllTypesLexicon;
            dialog.DefaultExt = FileTypes.Lexicon;
            dialog.InitialDirectory = GetRootedPath(Component.Configuration.DefaultCatalogDirectory);
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string fileName in dialog.FileNames)
                {
                    // Each file gets its own try, so a failure on one path is reported and the
                    // loop moves on to the next.
                    try
                    {
                        ObjectStore.Solution.AddLexicon(fileName);
                    }
                    catch (Exception ex)
                    {
                        // Every exception type is reported the same way here: the AddLexiconFailed
                        // resource text, the failing file name and the exception message.
                        WriteError(Resources.AddLexiconFailed, fileName, ex.Message);
                    }
                }
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            // Returns None when there is no solution, when it is closed, or when its type is
            // CatalogConverter; otherwise returns Enabled.
            if (Solution == null || !Solution.IsOpen || Solution.SolutionType == SolutionType.CatalogConverter)
                return CommandStates.None;

            return CommandStates.Enabled;
        }



    }
}
