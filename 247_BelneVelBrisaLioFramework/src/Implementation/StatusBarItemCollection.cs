/*
 * Backs the base collection's panels with items of a WPF status bar; a panel created at an index
 * inserts its item at that same index in the bar. A panel shows its control when one is set and
 * otherwise its text. Both values are kept, so clearing the control brings the text back.
 */
using System.Windows.Controls.Primitives;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace BelneVel.BrisaLioFramework.Implementation
{
    /// <summary>
    /// The panels of a WPF status bar: a panel is a status bar item showing its text, or the control it is given
    /// (a WinForms control is hosted).
    /// </summary>
    public class StatusBarItemCollection : StatusBarPanelCollection
    {
        private readonly StatusBar statusBar;

        public StatusBarItemCollection(StatusBar statusBar)
        {
            this.statusBar = statusBar;
        }

        protected override ISyritiaStatusBarPanel2 CreatePanelAt(int index)
        {
            var panel = new StatusBarItemPanel();
            // Inserting at the panel's own index keeps the bar's item order in step with the panel
            // order.
            this.statusBar.Items.Insert(index, panel.Item);
            return panel;
        }

        private sealed class StatusBarItemPanel : ISyritiaStatusBarPanel2
        {
            private object control;
            private string text;

            public StatusBarItem Item { get; } = new StatusBarItem();

            public object Control
            {
                get
                {
                    return this.control;
                }

                set
                {
                    this.control = value;
                    // Setting the control to null falls back to showing the stored text.
                    this.Item.Content = value == null ? (object)this.text : WpfHosting.Host(value);
                }
            }

            public string Text
            {
                get
                {
                    return this.text;
                }

                set
                {
                    this.text = value;
                    // While a control is shown, a new text is only stored; it appears once the
                    // control is cleared.
                    if (this.control == null)
                    {
                        this.Item.Content = value;
                    }
                }
            }
        }
    }
}
