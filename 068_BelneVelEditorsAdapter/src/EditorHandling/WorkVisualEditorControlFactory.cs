namespace BelneVel.EditorsAdapter.EditorHandling
{
    using BelneVel.Editors.Common;
    using BelneVel.Editors.Common.Contracts;
    using BelneVel.EditorsAdapter.Common;
    using BelneVel.Krl2.Analysers;
    using BelneVel.Krl2.Contracts;

    using IObjectStoreEditor = Syritia.UIFramework.IEditorControl;

    /// <summary>
    /// WorkVisual's editor control factory: the editors of 062's factory wrapped in
    /// <see cref="EditorControlImplementation"/>, which tells the shell the file path it shows.
    /// </summary>
    public class WorkVisualEditorControlFactory : EditorControlFactory
    {
        public WorkVisualEditorControlFactory(IEditorEnvironment editorEnvironment, IKrlModelManager krlModelManager,
            IAnalyzerManager analyzerManager, IFileAccess fileAccess)
            : base(editorEnvironment, krlModelManager, analyzerManager, fileAccess)
        {
        }

        protected override IObjectStoreEditor CreateEditorControl(EditorContainer editorContainer, bool isSolutionDependant)
        {
            return new EditorControlImplementation(editorContainer, isSolutionDependant);
        }
    }
}
