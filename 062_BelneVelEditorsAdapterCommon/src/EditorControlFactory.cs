/*
 * Builds text editors for files and wraps them into hosted editor controls. CreateEditorFor picks
 * an editor class from the lowercased file extension and sets up folding, highlighting, read-only
 * state and line numbers. KRL editors also receive the injected file access, model manager and
 * analyzer manager as text-view services, plus completion providers. CreateEditorControl then
 * places the editor in an EditorContainer and docks marker, function and status bars according to
 * the editor's type and the environment's options. It hands the container to an overridable method
 * that creates the final control.
 */
namespace BelneVel.EditorsAdapter.Common
{
    using System;
    using System.ComponentModel.Design;
    using System.Windows.Controls;

    using ICSharpCode.AvalonEdit.Highlighting;
    using ICSharpCode.AvalonEdit.Indentation;
    using ICSharpCode.AvalonEdit.Rendering;

    using BelneVel.Editors.Common;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.Editors.Common.Folding;
    using BelneVel.Editors.Common.Sidebars.MarkerBar;
    using BelneVel.Editors.CSharp;
    using BelneVel.Editors.InlineObjects;
    using BelneVel.Editors.Ini;
    using BelneVel.Editors.Krl;
    using BelneVel.Editors.Krl.CompletionData;
    using BelneVel.Editors.Krl.Folding;
    using BelneVel.Editors.Krl.SmartHmiView;
    using BelneVel.Editors.Xml;
    using BelneVel.EditorsAdapter.Common.Documents;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Analysers;
    using BelneVel.Krl2.Contracts;

    using IObjectStoreEditor = Syritia.UIFramework.IEditorControl;

    public class EditorControlFactory : IEditorControlFactory
    {
        #region Fields

        /// <summary>
        /// Kept only to be registered as a text-view service on each KRL editor; no other member
        /// reads it.
        /// </summary>
        private readonly IAnalyzerManager analyserManager;

        /// <summary>
        /// Like the analyzer manager, used only as a service registered on KRL editors.
        /// </summary>
        private readonly IFileAccess fileAccess;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Callers must pass non-null dependencies: the environment is dereferenced in every KRL
        /// editor build, and the model manager is handed to completion providers.
        /// </summary>
        public EditorControlFactory(
            IEditorEnvironment editorEnvironment,
            IKrlModelManager krlModelManager,
            IAnalyzerManager analyzerManager,
            IFileAccess fileAccess)
        {
            this.analyserManager = analyzerManager;
            this.fileAccess = fileAccess;
            this.EditorEnvironment = editorEnvironment;
            this.KrlModelManager = krlModelManager;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     The krl model manager.
        /// </summary>
        public IKrlModelManager KrlModelManager { get; private set; }

        #endregion

        #region Protected Properties

        /// <summary>
        ///     The editor environment.
        /// </summary>
        protected IEditorEnvironment EditorEnvironment { get; set; }

        #endregion

        #region Public Methods and Operators

        public IObjectStoreEditor CreateEditorControl(LandaliaTextEditor landaliaTextEditor, DocumentBase document, bool isSolutionDependant)
        {
            // Cleared before wrapping so the control starts from an unmodified state.
            landaliaTextEditor.IsModified = false;
            var container = new EditorContainer(landaliaTextEditor);

            var krlEditor = landaliaTextEditor as BelneVel.Editors.Krl.KrlEditor;
            // KRL editors get a marker bar on the right and a function chooser on top. The
            // exception is a FilePath equal to OPERATE.dat, compared case-insensitively against
            // the whole path string.
            if ((krlEditor != null) && !krlEditor.FilePath.Equals("OPERATE.dat", StringComparison.InvariantCultureIgnoreCase))
            {
                var markerBar = new MarkerBar(krlEditor);
                container.Add(markerBar, Dock.Right);
                var functionBar = new FunctionChooseBar(krlEditor);
                container.Add(functionBar, Dock.Top);

            }

            // XML editors get only a marker bar; INI, C# and plain editors get no side bars here.
            var xmlEditor = landaliaTextEditor as XmlEditor;
            if (xmlEditor != null)
            {
                var xmlMarkerBar = new MarkerBar(xmlEditor);
                container.Add(xmlMarkerBar, Dock.Right);
            }

            // The status bar needs two conditions: the environment must also implement
            // IOptionsProvider, and the options for this editor must enable ShowStatusBar. The
            // document may be null when called through the two-argument overload.
            var optionsProvider = this.EditorEnvironment as IOptionsProvider;
            if ((optionsProvider != null) && optionsProvider.GetOptions(landaliaTextEditor).ShowStatusBar)
            {
                var statusBar = new EditorStatusBar(landaliaTextEditor, document);
                container.Add(statusBar, Dock.Bottom);
            }

            // Passing the container selects the protected virtual overload, so a subclass can
            // change the control type while keeping this layout.
            return this.CreateEditorControl(container, isSolutionDependant);
        }

        public LandaliaTextEditor CreateEditorFor(string filePath, bool isReadonly)
        {
            return this.CreateEditorOverride(filePath, isReadonly);
        }

        public IObjectStoreEditor CreateEditorControl(LandaliaTextEditor landaliaTextEditor, bool isSolutionDependant)
        {
            // Delegates with a null document, which reaches EditorStatusBar when the status bar is
            // shown.
            return CreateEditorControl(landaliaTextEditor, null, isSolutionDependant);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Default host control; a subclass can override this to return another IObjectStoreEditor
        /// for the same container.
        /// </summary>
        protected virtual IObjectStoreEditor CreateEditorControl(EditorContainer editorContainer, bool isSolutionDependant)
        {
            return new EditorControlBase(editorContainer, isSolutionDependant);
        }

        /// <summary>
        ///     The create editor overide.
        /// </summary>
        /// <param name="filePath">
        ///     The file path.
        /// </param>
        /// <returns>
        ///     The <see cref="LandaliaTextEditor" />.
        /// </returns>
        protected virtual LandaliaTextEditor CreateEditorOverride(string filePath, bool isReadonly)
        {
            LandaliaTextEditor editor;
            // The checks below rely on the lowercase form. For example, 'Main.SRC' yields '.src'
            // and gets a KRL editor, while a path with no extension yields an empty string and
            // falls to the plain editor.
            var extension = this.GetNormalizedExtension(filePath);

            if ((extension == ".xml") || (extension == ".config") || (extension == ".kxr"))
            {
                editor = this.GetXmlEditor(filePath);
            }
            else if ((extension == ".ini") || (extension == ".add") || (extension == ".del"))
            {
                editor = new IniFileEditor(filePath, this.EditorEnvironment) { FoldingStrategy = new IniFoldingStrategy() };
            }
            else if ((extension == ".src") || (extension == ".dat") || (extension == ".sub"))
            {
                editor = this.CreateKrlEditor(filePath);
            }
            else if ((extension == ".csx") || (extension == ".cs"))
            {
                editor = this.CreateCSharpEditor(filePath);
            }
            else
            {
                editor = this.CreateSimpleTextEditor(filePath);
                // .opcj and .json share brace folding with C# but otherwise get the plain editor.
                if (extension == ".opcj" || extension == ".json")
                {
                    editor.FoldingStrategy = new BraceFoldingStrategy();
                }
            }

            editor.IsReadOnly = isReadonly;
            // The lowercase extension also selects the highlighting. For an extension AvalonEdit
            // has no definition for, this is null and the editor shows no highlighting.
            var highlightingDefintion = HighlightingManager.Instance.GetDefinitionByExtension(extension);
            editor.SyntaxHighlighting = highlightingDefintion;

            editor.ShowLineNumbers = true; // lineNumbers

            return editor;
        }

        /// <summary>
        ///     The create side bars.
        /// </summary>
        /// <param name="landaliaTextEditor">
        ///     The landalia text editor.
        /// </param>
        protected virtual void CreateSideBars(LandaliaTextEditor landaliaTextEditor)
        {
        }

        #endregion

        #region Methods

        private LandaliaTextEditor CreateKrlEditor(string filePath)
        {
            // Each service below is added to the text view's service container, where components
            // attached to the view can resolve it by type.
            var krlEditor = new BelneVel.Editors.Krl.KrlEditor(filePath, this.EditorEnvironment);
            krlEditor.TextArea.TextView.Services.AddService(typeof(IFileAccess), this.fileAccess);
            krlEditor.TextArea.TextView.Services.AddService(typeof(IKrlModelManager), this.KrlModelManager);
            krlEditor.TextArea.TextView.Services.AddService(typeof(IAnalyzerManager), this.analyserManager);
            // The environment's inline object factory is preferred; a new default
            // InlineObjectFactory is used when that property is null.
            krlEditor.TextArea.TextView.Services.AddService(
                typeof(IInlineObjectFactory),
                this.EditorEnvironment.InlineObjectFactory ?? new InlineObjectFactory());
            // The provider depends on whether the path is a source/sub file or a data file.
            krlEditor.CompletionDataProviders.Add(this.GetCompletionDataProvider(filePath));
            krlEditor.FoldingStrategy = new KrlFoldingStrategy();
            (krlEditor.FoldingStrategy as KrlFoldingStrategy).IsDatFile = filePath.IsDatFile();
            krlEditor.TextArea.IndentationStrategy = new KrlIdentationStrategy(krlEditor);
            krlEditor.TextArea.TextView.BackgroundRenderers.Add(new FoldingMatchBackgroundRenderer());

            // Statement matching is drawn only for .src files; .dat and .sub editors get only the
            // folding-match renderer.
            if (filePath.EndsWith(".src", StringComparison.InvariantCultureIgnoreCase))
            {
                krlEditor.TextArea.TextView.BackgroundRenderers.Add(new StatementMatchBackgroundRenderer());
            }

            // The hook runs last, after all services, strategies and renderers are in place; its
            // default body does nothing.
            this.CreateSideBars(krlEditor);

            return krlEditor;
        }

        private ICompletionDataProvider GetCompletionDataProvider(string filePath)
        {
            // .src and .sub paths get the source provider. Everything else gets the data-file
            // provider, which from this factory means .dat.
            if (filePath.IsSrcOrSubFile())
            {
                return new SourceFileCompletionDataProvider(this.KrlModelManager, filePath);
            }
            return new DatFileCompletionDataProvider(this.KrlModelManager, filePath);
        }

        private LandaliaTextEditor CreateSimpleTextEditor(string filePath)
        {
            return new LandaliaTextEditor(filePath, this.EditorEnvironment);
        }

        private string GetNormalizedExtension(string filePath)
        {
            // Path.GetExtension returns null only for a null path and an empty string for a name
            // without an extension, so both cases end up empty.
            var extension = System.IO.Path.GetExtension(filePath);
            if (extension == null)
            {
                return string.Empty;
            }

            return extension.ToLowerInvariant();
        }

        private LandaliaTextEditor GetXmlEditor(string filePath)
        {
            // Used for .xml, .config and .kxr. Folding regions are highlighted by the added
            // background renderer, as in the C# and KRL editors.
            var editor = new XmlEditor(filePath, this.EditorEnvironment) { FoldingStrategy = new XmlFoldingStrategy() };
            editor.TextArea.TextView.BackgroundRenderers.Add(new FoldingMatchBackgroundRenderer());
            return editor;
        }

        private LandaliaTextEditor CreateCSharpEditor(string filePath)
        {
            // Used for .cs and .csx, with brace-based folding.
            var csEditor = new CSharpEditor(filePath, this.EditorEnvironment) { FoldingStrategy = new BraceFoldingStrategy() };
            csEditor.TextArea.TextView.BackgroundRenderers.Add(new FoldingMatchBackgroundRenderer());
            return csEditor;
        }

        #endregion
    }
}
