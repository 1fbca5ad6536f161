using System;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// An input source for the KRL Model, that exists only in memory.
    /// </summary>
    public class InMemorySource : IKrlSource
    {
        private readonly IKrlModule module;
        private string text;

        public InMemorySource([NotNull]IKrlModule module)
        {
            this.module = module ?? throw new ArgumentNullException(nameof(module));

            // A module without a model is rejected, so the model-based code here can assume one
            // exists.
            if (!module.HasModel)
                throw new ArgumentNullException(nameof(module), "Module must have a model");

            FilePath = module.DatPath;

            text = GetInitialText();
        }

        /// <summary>Gets the file path.</summary>
        /// <value>The file path.</value>
        public string FilePath { get; }

        /// <summary>Determines if the source is ReadOnly.</summary>
        public bool IsReadOnly => false;

        /// <summary>Gets or sets a value determining whether the changed event should be raised.</summary>
        /// <value><code>true</code> if the event should be raised; otherwise <code>false</code>.</value>
        public bool RaiseChangedEvent { get; set; }

        /// <summary>Gets whether the file exists.</summary>
        public bool Exists => true;

        /// <summary>Gets the name of the input.</summary>
        public string Name => "InMemorySource";

        /// <summary>Gets or sets the text that should be used for the model when this source is parsed.</summary>
        public string Text
        {
            get => text;
            set
            {
                // Assigning the same text does nothing, so it never triggers a reparse.
                if (text == value)
                    return;

                text = value;
                
                // Either the Changed event is raised for a full reparse, or only this file is
                // parsed directly; never both.
                if (RaiseChangedEvent)
                {
                    RaiseChanged();
                }
                else
                {
                    module.Model?.Parse(FilePath, value);
                }
            }
        }

        /// <summary>Occurs when the file was changed.</summary>
        public event EventHandler<KrlSourceChangedEventArgs> Changed;

        public void UpdateComplete(KrlModel model)
        {
            // ignored
        }

        /// <summary>Raises the changed event. This will cause the whole model to be reparsed with the new text.</summary>
        public void RaiseChanged()
        {
            Changed?.Invoke(this, new KrlSourceChangedEventArgs(FilePath, this, ModelUpdateMode.Synchronous));
        }

        private string GetInitialText()
        {
            // query the model for the data declarations of the file
            if (!module.HasDatFile())
                return "DEFDAT " + module.Name.ToUpperInvariant() + Environment.NewLine + "ENDDAT";

            return module.DatFile.ToKrl();
        }
    }
}
