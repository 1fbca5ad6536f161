/*
 * Provides a per-editor service that creates inline elements over document segments and hands them
 * to an element generator. Install builds the manager, whose constructor puts the generator into
 * the text view, and then adds the manager to the text view's services. If the text area already
 * reports the service, Install throws. Each element gets a fresh GUID string as its id and keeps a
 * back reference here, so its Remove call comes back to this manager.
 */
using System;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Contracts;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.Editors.InlineObjects;

namespace BelneVel.Editors.Common
{
    public class InlineElementManager : IInlineElementManager
    {
        private readonly InlineElementGenerator generator;

        private InlineElementManager([NotNull] TextEditor editor)
        {
            if (editor == null) throw new ArgumentNullException(nameof(editor));

            this.Editor = editor;
            generator = new InlineElementGenerator();
            // Index 0 places this generator ahead of every other element generator already in the
            // view's list.
            this.Editor.TextArea.TextView.ElementGenerators.Insert(0, generator);
        }

        public IInlineElement Create(ISegment segment, UIElement element)
        {
            // Wraps the ready-made control in a factory that ignores the context, so every request
            // yields the same instance.
            return this.Create(segment, c => element);
        }

        public IInlineElement Create(ISegment segment, Func<IElementCreationContext, UIElement> onControlRequired)
        {
            var id = Guid.NewGuid().ToString();
            var internalElement = new InlineElement(this, id, segment) {CreateControl = onControlRequired};

            generator.AddElement(internalElement);
            return internalElement;
        }

        public TextEditor Editor { get; }

        public static void Install([NotNull] TextEditor editor)
        {
            if (editor == null) throw new ArgumentNullException(nameof(editor));
            if (
                editor.TextArea.GetService(typeof (IInlineElementManager)) != null)
            {
                throw new InvalidOperationException("The service IInlineElementManager is already installed");
            }

            editor.TextArea.TextView.Services.AddService(typeof (IInlineElementManager),
                new InlineElementManager(editor));
        }

        internal void Remove(InlineElement element)
        {
            if (element == null)
            {
                return;
            }
            generator.RemoveElement(element);
        }
    }
}
