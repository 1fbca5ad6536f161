/*
 * Lets the WinForms-facing wizard show WPF pages. One ElementHost, created with the control,
 * receives each page as its child, docked to fill. SetWpfControl sets the page's DataContext to
 * the given model before placing it, so one page instance can show different models.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Forms.Integration;


namespace BelneVel.ImportExportWizard.RoboTeamWizard
{
    public class WpfWrapperControl : System.Windows.Forms.UserControl
    {
        private readonly ElementHost host;
        
        private IContainer components;

        public WpfWrapperControl()
        {
            InitializeComponent();
            host = new ElementHost();
        }

        public void SetWpfControl(UserControl wpfControl)
        {
            // Shows the page with a null DataContext.
            SetWpfControl(wpfControl, null);
        }

        public void SetWpfControl(UserControl wpfControl, object model)
        {
            wpfControl.DataContext = model;
            host.Child = wpfControl;
            host.Dock = System.Windows.Forms.DockStyle.Fill;
            
            Controls.Add(host);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            SuspendLayout();
            
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Name = "WpfWrapperControl";
            
            ResumeLayout(false);
        }

        #endregion
    }
}
