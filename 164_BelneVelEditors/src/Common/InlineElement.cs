/*
 * Represents one inline element tied to a document segment. Its offset, end and length are read
 * live from that segment. The UI control is built lazily: the first GetOrCreateElement call runs
 * the CreateControl factory with a context wrapping this element and caches the result, so later
 * calls return the same control. Remove hands the element back to its owning manager.
 */
using JetBrains.Annotations;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common.Contracts;
using System;
using System.Windows;

namespace BelneVel.Editors.Common
{
    internal class InlineElement : IInlineElement
    {
        /// <summary>
        /// Cached control; it stays null until the first GetOrCreateElement call.
        /// </summary>
        private UIElement element;
        public InlineElement([NotNull] InlineElementManager manager, [NotNull] string id, [NotNull] ISegment segment)
        {
            if (manager == null) throw new ArgumentNullException(nameof(manager));
            if (id == null) throw new ArgumentNullException(nameof(id));
            if (segment == null) throw new ArgumentNullException(nameof(segment));

            this.Manager = manager;
            this.Id = id;
            this.Segment = segment;
        }

        public void Remove()
        {
            this.Manager.Remove(this);
        }

        public int EndOffset
        {
            get { return this.Segment.EndOffset; }
        }

        public string Id { get; }

        public InlineElementManager Manager { get; }

        public int Offset
        {
            get { return this.Segment.Offset; }
        }

        public ISegment Segment { get; }

        internal CollapsedLineSection CollapsedLineSection { get; set; }

        public int Length
        {
            get { return this.Segment.Length; }
        }

        /// <summary>
        /// Set by the manager when it creates the element. It must be non-null before
        /// GetOrCreateElement runs, because it is invoked without a check.
        /// </summary>
        internal Func<IElementCreationContext, UIElement> CreateControl { get; set; }

        public UIElement GetOrCreateElement()
        {
            return element ?? (element = CreateControl(this.CreateContext()));
        }

        private IElementCreationContext CreateContext()
        {
            return new ElementCreationContext(this);
        }
    }
}
