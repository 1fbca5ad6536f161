/*
 * Provides the confirmation page shown once the import is finished. It only displays a title and a
 * hint, with text and layout taken from resources. The filter's CurrentPage creates a new instance
 * on each read after Finish, so the page keeps no state.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.ProfinetImport
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Represents the success page of the profinet import wizard.
    /// </summary>
    [ToolboxItem(false)]
    public class ProfinetImportSuccessPage : UserControl
    {
        #region Private Fields

        private IContainer components;

        private Label title;

        private Label hint1;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetImportSuccessPage"/> class.
        /// </summary>
        public ProfinetImportSuccessPage()
        {
            this.InitializeComponent();
        }
        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Releases the resources used by this control.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose() and only if one
            // exists. Base disposal then releases the child controls.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Applies texts, positions and sizes from the resource file by control name, using "$this"
        /// for the page itself. Layout is suspended during setup so that it runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProfinetImportSuccessPage));
            this.title = new Label();
            this.hint1 = new Label();
            this.SuspendLayout();

            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";

            resources.ApplyResources(this.hint1, "hint1");
            this.hint1.Name = "hint1";

            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.hint1);
            this.Controls.Add(this.title);
            this.Name = "ProfinetImportSuccessPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Private Methods
    }
}
