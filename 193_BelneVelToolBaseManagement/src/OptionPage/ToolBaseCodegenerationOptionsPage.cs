/*
 * Options page that places WPF content inside a Windows Forms page: ProvideControl supplies a
 * fresh ToolBaseCodegenerationOptionsPageControl, and MaxToolsCount holds one integer setting that
 * reports changes through the base class's FirePropertyChanged.
 */
namespace BelneVel.ToolBaseManagement.OptionPage
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    using BelneVel.WorkVisualCommonUI.OptionsPage;

    using Point = System.Drawing.Point;
    using Size = System.Drawing.Size;

    public class ToolBaseCodegenerationOptionsPage : OptionsPage
    {
        private IContainer components;
        private ElementHost elementHost;

        /// <summary>
        /// Starts at 16 until MaxToolsCount is assigned.
        /// </summary>
        private int maxToolsCount = 16;

        public int MaxToolsCount
        {
            get
            {
                return maxToolsCount;
            }

            set
            {
                // Equal values return early, so the notification fires only on a real change;
                // assigning 16 to a new page raises nothing.
                if (maxToolsCount == value)
                {
                    return;
                }

                maxToolsCount = value;
                FirePropertyChanged("MaxToolsCount");
            }
        }

        protected override void DiscardConfiguration()
        {
        }

        /// <summary>
        /// A new control instance is built on every call rather than cached.
        /// </summary>
        protected override FrameworkElement ProvideControl()
        {
            return new ToolBaseCodegenerationOptionsPageControl();
        }

        protected override void SaveConfiguration()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            elementHost = new ElementHost();
            SuspendLayout();

            elementHost.Dock = DockStyle.Fill;
            elementHost.Location = new Point(0, 0);
            elementHost.Margin = new Padding(5);
            elementHost.Name = "elementHost";
            elementHost.Size = new Size(440, 320);
            elementHost.TabIndex = 0;
            elementHost.Text = "elementHost1";
            elementHost.Child = null;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(elementHost);
            Name = "ToolBaseManagementOptionsPage";
            Size = new Size(440, 320);

            ResumeLayout(false);
        }
    }
}
