using System;
using System.Windows.Forms;

namespace Syritia.ConsoleUI
{
    /// <summary>
    /// The main form of a console application: it never becomes visible, but when the message loop shows it,
    /// it raises <see cref="Started"/> from within the loop. Closing it ends the loop.
    /// </summary>
    internal class HiddenMainForm : Form
    {
        public HiddenMainForm()
        {
            this.ShowInTaskbar = false;
        }

        public event EventHandler Started;

        protected override void SetVisibleCore(bool value)
        {
            if (value && !this.IsHandleCreated)
            {
                this.CreateHandle();
                this.BeginInvoke(new Action(() => this.Started?.Invoke(this, EventArgs.Empty)));
            }

            base.SetVisibleCore(false);
        }
    }
}
