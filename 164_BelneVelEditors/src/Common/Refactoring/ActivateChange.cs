namespace BelneVel.Editors.Common.Refactoring
{
    using ICSharpCode.AvalonEdit.Document;
    using BelneVel.Editors.Krl;

    /// <summary>
    /// Refactoring change for the task to activate the
    /// editor.
    /// </summary>
    public class ActivateChange : ChangeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivateChange"/> class.
        /// </summary>
        /// <param name="filePath">Datei-Name mit Pfad.</param>
        /// <param name="invalidate">Reparse wird gestartet.</param>
        public ActivateChange(string filePath, bool invalidate)
            : base(filePath)
        {
            this.Invalidate = invalidate;
        }

        /// <summary>
        /// Gets or sets a value indicating whether reparse shout be forced.
        /// </summary>
        public bool Invalidate { get; set; }

        /// <summary>
        /// Sets the editor as active in the ide. Also issues a reparse, if
        /// invalidate is set to true.
        /// </summary>
        /// <param name="editor">The editor to be changed.</param>
        public override void Perform(LandaliaTextEditor editor)
        {
            // Without an editor environment neither activation nor reparse happens, but the base
            // step still runs.
            if (editor.EditorEnvironment != null)
            {
                editor.EditorEnvironment.Activate(editor);

                KrlEditor krlEditor = editor as KrlEditor;
                // A reparse is only possible for a KrlEditor and only when Invalidate was
                // requested; other editors are just activated.
                if (krlEditor != null && this.Invalidate)
                {
                    krlEditor.Reparse();
                }
            }

            // The base step always runs after activation, whether an environment was set or not.
            base.Perform(editor);
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="document">document to be changed.</param>
        public override void Perform(TextDocument document)
        {
        }
    }
}
