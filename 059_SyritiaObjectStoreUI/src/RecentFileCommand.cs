using System.Windows.Forms;
using Syritia.Components;
namespace Syritia.ObjectStoreUI
{
    /// <summary>
    /// Opens the most recently used solution or project. Commands of 
    /// this type can be added to the File menu.
    /// </summary>
    internal class RecentFileCommand : Syritia.Components.Command
    {
        
        private IObjectStoreUI2 service;
        
        private string path;
        
        public RecentFileCommand(string path, IObjectStoreUI2 service, int index)
        {
            this.service = service;
            this.path = path;
            this.OriginalName = "File.Recent" + index.ToString();
        }
        
        public override Syritia.Components.CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Always enabled, so a missing file is only found on execute.
            return CommandStates.Enabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // Any failure to open drops the path from the recent list, and the exception is not
            // reported here.
            try
            {
                service.OpenSolution(this.path);
            }
            catch
            {
                service.RemoveRecentFile(this.path);
            }
        }
    }
}
