using Syritia.ObjectStore;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Syritia.ObjectStoreUI
{
	partial class ObjectStoreUIComponent
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        private OpenFileDialog openMissingCatalog;

		#region Component Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectStoreUIComponent));
            this.openMissingCatalog = new System.Windows.Forms.OpenFileDialog();
            resources.ApplyResources(this.openMissingCatalog, "openMissingCatalog");
            this.openMissingCatalog.FileOk += new System.ComponentModel.CancelEventHandler(this.openMissingCatalog_FileOk);
        }

		#endregion
	}
}
