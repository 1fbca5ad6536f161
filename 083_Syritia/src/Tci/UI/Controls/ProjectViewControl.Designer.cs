namespace Syritia.Tci.UI.Controls
{
	partial class ProjectViewControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
      this.projectTreeView = new System.Windows.Forms.TreeView();
      this.SuspendLayout();
      // 
      // projectTreeView
      // 
      this.projectTreeView.Location = new System.Drawing.Point(3, 3);
      this.projectTreeView.Name = "projectTreeView";
      this.projectTreeView.Size = new System.Drawing.Size(268, 270);
      this.projectTreeView.TabIndex = 0;
      this.projectTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.projectTreeView_AfterSelect);
      this.projectTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.projectTreeView_BeforeSelect);
      // 
      // ProjectViewControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.projectTreeView);
      this.Name = "ProjectViewControl";
      this.Size = new System.Drawing.Size(274, 276);
      this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TreeView projectTreeView;
	}
}
