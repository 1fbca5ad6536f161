/*
 * Hosts a WPF view inside a Windows Forms options page through an ElementHost that fills the page;
 * the attributes name XmlOptionsPageControl as the view and XmlOptionsPageViewModel as its view
 * model.
 */
using System.ComponentModel;
using System.Windows.Forms.Integration;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    [ViewAttribute(typeof(XmlOptionsPageControl))]
    [ViewModel(typeof(XmlOptionsPageViewModel))]
    public class XmlOptionsPage : OptionsPageBase
    {
        #region Attributes

        private IContainer components;
        private ElementHost elementHost;

        #endregion

        #region Constructors

        public XmlOptionsPage()
        {
            InitializeComponent();
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The host starts with no child, and layout stays suspended while it is configured and
        /// added.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();

            // 
            // elementHost
            // 
            this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Margin = new System.Windows.Forms.Padding(5);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(440, 320);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = null;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost);
            this.Name = "XmlOptionsPage";
            this.Size = new System.Drawing.Size(440, 320);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
