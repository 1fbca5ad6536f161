/*
 * Lets the user pick one or more catalog files and adds each one to the open solution. A failure
 * on one file is reported and does not stop the others. GetCommandState enables the command only
 * for an open solution that is not a catalog converter.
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
    public class AddCatalogCommand : ObjectStoreUICommand
    {
        public AddCatalogCommand(ObjectStoreUIComponent component) : base(component) {
            OriginalName = "AddCatalog";
        }
        /// <summary>
        /// The explicit cast means the interface instance must really be an ObjectStoreUIComponent;
        /// otherwise construction throws InvalidCastException.
        /// </summary>
        public AddCatalogCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) { }

        protected override void OnExecute(object? context, params object?[] parameters)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = FileTypes.FilterAllTypesCatalog;
            dialog.DefaultExt = FileTypes.Catalog;
            dialog.InitialDirectory = GetRootedPath(Component.Configuration.DefaultCatalogDirectory);
            // Multiselect lets several catalogs be added in one run, and FileNames then holds
            // every chosen path.
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string fileName in dialog.FileNames)
                {
                    // The try sits inside the loop, so one failing file does not stop the rest.
                    // With three files where the second throws, the first and third are still
                    // added.
                    try
                    {
                        ObjectStore.Solution.AddCatalog(fileName);
                    }
                    catch (GeneralSyritiaException e)
                    {
                        // A GeneralSyritiaException is reported by its own message only. Any other
                        // exception is reported with the AddCatalogFailed text, the file name and
                        // its message.
                        WriteError(e.Message);
                    }
                    catch (Exception ex)
                    {
                        WriteError(Resources.AddCatalogFailed, fileName, ex.Message);
                    }
                }
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            if (Solution == null || !Solution.IsOpen || Solution.SolutionType == SolutionType.CatalogConverter)
                return CommandStates.None;

            return CommandStates.Enabled;
        }



    }
}
