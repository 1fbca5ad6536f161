/*
 * Creates a new catalog in the open solution from the name and mode entered in a NewCatalogForm
 * dialog. Nothing happens unless the dialog is confirmed with OK. An exception from CreateCatalog
 * is shown through WriteError and not propagated.
 */
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;
using Syritia.ObjectStoreUI.Properties;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syritia.ObjectStoreUI.Commands
{
    /// <summary>
    /// EditorBrowsableState.Never hides this class from IntelliSense in other projects; it has no
    /// effect at run time.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AddNewCatalogCommand : ObjectStoreUICommand
    {
        public AddNewCatalogCommand(ObjectStoreUIComponent component) : base(component) 
        {
            OriginalName = "AddNewCatalog";
        }
        public AddNewCatalogCommand(IObjectStoreUI2 objectStoreUI) : this((ObjectStoreUIComponent)objectStoreUI) {}


        protected override void OnExecute(object? context, params object?[] parameters)
        {
            NewCatalogForm newCatalogForm = new NewCatalogForm();
            if (newCatalogForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    ObjectStore.Solution.CreateCatalog(newCatalogForm.CatalogName, newCatalogForm.Mode);
                }
                catch (System.Exception ex)
                {
                    WriteError(ex.Message);
                }
            }
        }

        public override CommandStates GetCommandState(object? context, params object?[] parameters)
        {
            // Same enabling rule as adding catalogs: an open solution whose type is not
            // CatalogConverter.
            if (Solution == null || !Solution.IsOpen || Solution.SolutionType == SolutionType.CatalogConverter)
                return CommandStates.None;

            return CommandStates.Enabled;
        }
    }

}
