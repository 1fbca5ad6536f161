/*
 * Presents a single KRL statement as an editable inline form with one "Code" property whose value
 * starts as the statement's KRL text. Editing that property stores the new text in Name, replaces
 * the statement's line in the active editor document with it, and then raises
 * PropertyCollectionChanged. Disposal disposes those property descriptors that implement
 * IDisposable.
 */
using LanviTix.Properties;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ICSharpCode.AvalonEdit.Document;
    using Landalia.Logging;
    using LanviTix.ProgrammingCore;

    internal class InteractiveExpertInlineForm : IInteractiveInlineForm
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(InteractiveExpertInlineForm));
        private readonly IKrlStatement statement;
        private readonly List<IPropertyDescriptor> statementProperties;
        /// <summary>
        /// Re-entrancy guard for UpdateEditor: if replacing the document line makes the property
        /// change again before the first replacement returns, the nested call is skipped.
        /// </summary>
        private bool codeGenerationRunning;
        private bool disposed;

        public InteractiveExpertInlineForm(IKrlTeachContext krlTeachContext, IKrlStatement statement)
        {
            this.statement = statement ?? throw new ArgumentNullException(nameof(statement));

            KrlTeachContext = krlTeachContext ?? throw new ArgumentNullException(nameof(krlTeachContext));

            statementProperties = new List<IPropertyDescriptor>(CreatePropertyDescriptors());
            // Name starts as the statement's current KRL text and later holds the edited value
            // that GenerateAndInsertCode writes back.
            Name = statement.ToKrl();
        }

        public event EventHandler PropertyCollectionChanged;

        public string Name { get; set; }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            return statementProperties;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        public ISelectionInfo SelectionInfo { get; set; }
        public IKrlTeachContext KrlTeachContext { get; }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Logger.Debug($"Disposing interactive inline form {Name}");

                    foreach (var disposable in statementProperties.OfType<IDisposable>())
                        disposable.Dispose();
                }
            }

            disposed = true;
        }

        private IEnumerable<IPropertyDescriptor> CreatePropertyDescriptors()
        {
            // The getter always reads the statement's text and the setter only writes Name, so
            // edited text reaches the program only through ReplaceCode.
            yield return PropertySetup.For("Code", () => statement.ToKrl(), v => Name = v)
                .WithDisplayName("Code")
                .OnPropertyValueChanged(UpdateCode);
        }

        private void GenerateAndInsertCode()
        {
            try
            {
                // statement.Line is taken as the document line number; exceptions, such as a line
                // number outside the document, are logged and not rethrown.
                var documentLine = KrlTeachContext.ActiveEditor.Document.GetLineByNumber(statement.Line);
                KrlTeachContext.ReplaceCode(documentLine, Name);

                Logger.Debug("Code was replaced successful.");
            }
            catch (Exception e)
            {
                Logger.Error("Error while inserting code", e);
            }
        }

        private void UpdateCode()
        {
            UpdateEditor();
            // Raised after the replacement attempt whether or not it succeeded, so listeners can
            // reread the properties.
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateEditor()
        {
            if (codeGenerationRunning)
                return;

            codeGenerationRunning = true;
            GenerateAndInsertCode();
            codeGenerationRunning = false;
        }
    }
}
