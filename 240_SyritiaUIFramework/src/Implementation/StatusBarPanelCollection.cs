using System;
using System.Collections;
using System.Collections.Generic;

namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// The panels of a status bar in their order. This base keeps the panels only (a user interface without a
    /// visible status bar); a user interface that shows them creates its own panels in <see cref="CreatePanelAt"/>.
    /// </summary>
    public class StatusBarPanelCollection : ISyritiaStatusBarPanelCollection2
    {
        private readonly List<ISyritiaStatusBarPanel2> panels = new List<ISyritiaStatusBarPanel2>();

        public ISyritiaStatusBarPanel2 CreatePanel()
        {
            return this.CreatePanel(this.panels.Count);
        }

        public ISyritiaStatusBarPanel2 CreatePanel(int index)
        {
            index = Math.Max(0, Math.Min(index, this.panels.Count));
            ISyritiaStatusBarPanel2 panel = this.CreatePanelAt(index);
            this.panels.Insert(index, panel);
            return panel;
        }

        public IEnumerator<ISyritiaStatusBarPanel2> GetEnumerator()
        {
            return this.panels.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Creates the panel that goes to the given position.
        /// </summary>
        protected virtual ISyritiaStatusBarPanel2 CreatePanelAt(int index)
        {
            return new StatusBarPanel();
        }

        private sealed class StatusBarPanel : ISyritiaStatusBarPanel2
        {
            public object Control { get; set; }

            public string Text { get; set; }
        }
    }
}
