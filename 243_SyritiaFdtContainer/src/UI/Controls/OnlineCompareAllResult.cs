using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Syritia.Fdt.UI.Controls
{
    /// <summary>
    /// A window showing the result of comparing the DTMs' data with their devices.
    /// </summary>
    public class OnlineCompareAllResult : Form
    {
        private readonly TextBox resultBox;

        public OnlineCompareAllResult(ResourceManager resourceManager)
        {
            this.Text = resourceManager?.GetString("OnlineCompareAll.Result.Caption") ?? "Online compare";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(480, 320);
            this.resultBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            this.Controls.Add(this.resultBox);
        }

        /// <summary>
        /// The text shown (lines separated by "\n").
        /// </summary>
        public string Result
        {
            get { return this.resultBox.Text; }
        }

        public void Initialize(string result)
        {
            this.resultBox.Text = (result ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
