// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>Input handler with command and input bindings.</summary>
    public class TextAreaInputHandler
    {
        public TextAreaInputHandler(TextArea textArea)
        {
            this.TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
        }

        public TextArea TextArea { get; }

        public ICollection<CommandBinding> CommandBindings { get; } = new List<CommandBinding>();

        public ICollection<InputBinding> InputBindings { get; } = new List<InputBinding>();

        public bool IsAttached { get; private set; }

        public virtual void Attach()
        {
            this.IsAttached = true;
        }

        public virtual void Detach()
        {
            this.IsAttached = false;
        }
    }

    /// <summary>The default input handler: caret movement, editing and mouse selection.</summary>
    public class TextAreaDefaultInputHandler : TextAreaInputHandler
    {
        public TextAreaDefaultInputHandler(TextArea textArea)
            : base(textArea)
        {
            this.CaretNavigation = new TextAreaInputHandler(textArea);
            this.Editing = new TextAreaInputHandler(textArea);
        }

        public TextAreaInputHandler CaretNavigation { get; }

        public TextAreaInputHandler Editing { get; }
    }

    /// <summary>An input handler stacked on the text area, seeing the keys before the default handler.</summary>
    public abstract class TextAreaStackedInputHandler
    {
        protected TextAreaStackedInputHandler(TextArea textArea)
        {
            this.TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
        }

        public TextArea TextArea { get; }

        public virtual void Attach()
        {
        }

        public virtual void Detach()
        {
        }

        public virtual void OnPreviewKeyDown(KeyEventArgs e)
        {
        }

        public virtual void OnPreviewKeyUp(KeyEventArgs e)
        {
        }
    }
}
