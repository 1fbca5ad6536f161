/*
 * User control for the wizard's error page, showing an icon and a message. Text reads and writes
 * the message label rather than the control's own text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.ImportExportWizard.Wizard
{
    internal partial class ErrorPage : UserControl
    {
        public ErrorPage()
        {
            InitializeComponent();
        }

        public Image Icon
        {
            get
            {
                return pictureBox1.Image;
            }
            set
            {
                pictureBox1.Image = value;
            }
        }

        public override string Text
        {
            get
            {
                return label2.Text;
            }
            set
            {
                label2.Text = value;
            }
        }
        /// <summary>
        /// Exception behind the displayed message, kept alongside the text.
        /// </summary>
        public Exception Cause;
    }
}
