/*
 * Final wizard page that shows a fixed title given at construction and a message the filters fill
 * in through SuccessText after finishing, with the number of files processed.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.FileImportExport
{
	using System.ComponentModel;
	using System.Windows.Forms;

	public class SuccessPage : VerifiableUserControl
	{
		public SuccessPage(string pageTitle)
		{
			this.InitializeComponent();
			this.title.Text = pageTitle;
		}

		/// <summary>
		/// Reads and writes the label text directly, so it can be set before or after the page is
		/// shown.
		/// </summary>
		public string SuccessText
		{
			get { return this.exportSuccessfuLabel.Text; }
			set { this.exportSuccessfuLabel.Text = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Designer code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SuccessPage));
            this.title = new System.Windows.Forms.Label();
            this.exportSuccessfuLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.title.Name = "title";
            // 
            // exportSuccessfuLabel
            // 
            resources.ApplyResources(this.exportSuccessfuLabel, "exportSuccessfuLabel");
            this.exportSuccessfuLabel.Name = "exportSuccessfuLabel";
            // 
            // SuccessPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exportSuccessfuLabel);
            this.Controls.Add(this.title);
            this.Name = "SuccessPage";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private IContainer components;
		private Label title;
		private Label exportSuccessfuLabel;

		#endregion
	}
}
