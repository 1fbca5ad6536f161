/*
 * Deploys the open solution into a folder the user chooses, offering to save first when there are
 * unsaved changes. The output file name comes from the solution's connection string, and its
 * extension depends on whether that string names a catalog. Exceptions from saving, the dialogs or
 * Deploy are shown through WriteError.
 */
using System.IO;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Properties;

namespace Syritia.ObjectStoreUI.Commands
{
    public class FileDeployCommand : ObjectStoreUICommand
    {
        public FileDeployCommand(ObjectStoreUIComponent component) : base(component)
        {
            OriginalName = "File.Deploy";
        }
        public FileDeployCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) {}


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            try
            {
                if (Solution.IsDirty)
                {
                    // Yes saves and continues only when SaveSolution reports success. No, like any
                    // other result, falls to default and abandons the deploy, so a dirty solution
                    // is never deployed unsaved.
                    switch (MessageBox.Show(null, Resources.QST_SaveBeforeDeploy, Resources.TI_Deploy, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            if (!Component.SaveSolution(false))
                                return;
                            break;
                        default:
                            return;
                    }
                }
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.ShowNewFolderButton = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Example: a connection string named Orders with the FileTypes.Catalog
                    // extension (compared case-insensitively) and a chosen folder D give D\Orders
                    // plus FileTypes.DeployedCatalog. Any other extension gives D\Orders plus
                    // FileTypes.DeployedProject.
                    string ext = Path.GetExtension(Solution.ConnectionString);
                    string outFile = Path.GetFileNameWithoutExtension(Solution.ConnectionString);
                    if (string.Compare(ext, FileTypes.Catalog, true) == 0)
                        outFile = Path.Combine(dialog.SelectedPath, outFile + FileTypes.DeployedCatalog);
                    else
                        outFile = Path.Combine(dialog.SelectedPath, outFile + FileTypes.DeployedProject);

                    Solution.Deploy(outFile);
                }
            }
            catch (System.Exception e)
            {
                WriteError(e.Message);
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            if (Solution == null || !Solution.IsOpen)
                return CommandStates.None;

            return CommandStates.Enabled;
        }
    }

}
