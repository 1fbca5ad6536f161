using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    /// The elements (bookmarks, breakpoints, run pointers ...) shown beside the lines of one editor;
    /// a margin draws them and redraws when asked through <see cref="RedrawRequested"/>.
    /// </summary>
    public class Sidebar : ISidebar, IDisposable
    {
        private readonly List<ISidebarElement> elements = new List<ISidebarElement>();

        public Sidebar(LandaliaTextEditor editor)
        {
            this.Editor = editor ?? throw new ArgumentNullException(nameof(editor));
        }

        public event EventHandler RedrawRequested;

        public LandaliaTextEditor Editor { get; }

        public IEnumerable<ISidebarElement> Elements => this.elements.ToList();

        /// <summary>
        /// Adds the element, makes this its sidebar and redraws when it changes.
        /// </summary>
        public void Add(ISidebarElement elementToAdd)
        {
            if (elementToAdd == null)
            {
                throw new ArgumentNullException(nameof(elementToAdd));
            }

            if (this.elements.Contains(elementToAdd))
            {
                return;
            }

            this.elements.Add(elementToAdd);
            elementToAdd.Sidebar = this;
            elementToAdd.Changed += this.OnElementChanged;
            this.Redraw();
        }

        public void Redraw()
        {
            this.RedrawRequested?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(ISidebarElement elementToRemove)
        {
            if (elementToRemove == null || !this.elements.Remove(elementToRemove))
            {
                return;
            }

            elementToRemove.Changed -= this.OnElementChanged;
            if (elementToRemove.Sidebar == this)
            {
                elementToRemove.Sidebar = null;
            }

            this.Redraw();
        }

        /// <summary>
        /// The elements on the line, topmost (highest z-order) first.
        /// </summary>
        public IEnumerable<ISidebarElement> GetElements(int line)
        {
            return this.elements.Where(e => e.Line == line).OrderByDescending(e => e.ZOrder).ToList();
        }

        public ISidebarElement GetTopmostElement(int line)
        {
            return this.GetElements(line).FirstOrDefault();
        }

        /// <summary>
        /// Lets go of all elements.
        /// </summary>
        public void Dispose()
        {
            foreach (ISidebarElement element in this.elements.ToList())
            {
                this.Remove(element);
            }

            this.RedrawRequested = null;
        }

        private void OnElementChanged(object sender, EventArgs e)
        {
            this.Redraw();
        }
    }
}
