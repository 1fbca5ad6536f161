/*
 * A Windows Forms options page whose attributes pair it with CodeCompletionOptionsPageViewModel
 * and CodeCompletionOptionsControl.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BelneVel.Editors.Common;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    [ViewModel(typeof(CodeCompletionOptionsPageViewModel))]
    [View(typeof(CodeCompletionOptionsControl))]
    public class CodeCompletionOptionsPage: OptionsPageBase
    {
        IContainer components = null;
	    ElementHost elementHost;


        public CodeCompletionOptionsPage()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Adds one ElementHost that fills the whole 440 by 320 page, with layout suspended while
        /// it is added; its Child starts null.
        /// </summary>
        void InitializeComponent()
        {
            elementHost = new ElementHost();
            SuspendLayout();
            // 
            // elementHost
            // 
            elementHost.Dock = DockStyle.Fill;
            elementHost.Location = new Point(0, 0);
            elementHost.Margin = new Padding(5);
            elementHost.Name = "elementHost";
            elementHost.Size = new Size(440, 320);
            elementHost.TabIndex = 0;
            elementHost.Text = "elementHost1";
            elementHost.Child = null;
            // 
            // XmlOptionsPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(elementHost);
            Name = "XmlOptionsPage";
            Size = new Size(440, 320);
            ResumeLayout(false);
        }
    }
}
