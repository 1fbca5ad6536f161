/*
 * Hands out read and write access to KRL code files for the editor environment. Read access wraps
 * the file text from the file access object in a string reader. Write access resolves the KRL
 * module through the model manager and reuses one WorkVisualCodeWrite per path and module until
 * Clear empties the cache. The global points writer first waits for the model to finish loading,
 * then looks up the global points data module.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Technology
{
    public class WorkVisualFileEdit : IWorkVisualFileEdit, IFileEdit
    {
        /// <summary>
        /// The outer key is the file path compared case-insensitively, so "A.src" and "a.src" share
        /// one inner cache; the inner key is the module.
        /// </summary>
        private readonly Dictionary<string, Dictionary<IKrlModule, ICodeWrite>> codeWriteCache;
        private readonly IEditorEnvironment editorEnvironment;
        private IKrlModelManager krlModelManager;

        public WorkVisualFileEdit(IFileAccess fileAccess, IEditorEnvironment editorEnvironment)
        {
            this.editorEnvironment = editorEnvironment ?? throw new ArgumentNullException("editorEnvironment");
            FileAccess = fileAccess ?? throw new ArgumentNullException("fileAccess");

            codeWriteCache = new Dictionary<string, Dictionary<IKrlModule, ICodeWrite>>(StringComparer.InvariantCultureIgnoreCase);
        }

        public ICodeRead GetReadAccess(string path)
        {
            return new StringCodeReader(FileAccess.GetText(path));
        }

        public ICodeWrite GetWriteAccess(string path)
        {
            IKrlModule module = KrlModelManager.GetModule(path);
            if (module == null)
            {
                throw new FileNotFoundException(path);
            }
            return GetCodeWrite(module, path);
        }
        public IKrlModelManager KrlModelManager
        {
            get
            {
                // Fetched from the environment on first use and then kept, so later changes to the
                // environment's manager are not picked up by this instance.
                return krlModelManager ?? (krlModelManager = editorEnvironment.KrlModelManager);
            }
        }

        public ICodeWrite GetGlobalPointCodeWrite(string hintPath, string globalDatPath)
        {
            var model = KrlModelManager.GetModel(hintPath);
            if (model == null)
            {
                throw new FileNotFoundException(hintPath);
            }
            // Spins on the calling thread until IsLoaded becomes true, with no timeout.
            WaitForLoaded(model);
            var module = model.Model.GetGlobalPoints(globalDatPath);
            if (module == null)
            {
                // Before throwing, an error hint is shown in the current editor's text area, which
                // requires the current editor to be an AvalonEdit TextEditor.
                InsightMessage.ShowError(((ICSharpCode.AvalonEdit.TextEditor)editorEnvironment.CurrentEditor).TextArea, Properties.Resources.MissingGlobalPointsDat);
                throw new FileNotFoundException("Global_Points.dat");
            }
            // The cache entry is keyed by the module's own DatPath, not by the globalDatPath
            // argument.
            return GetCodeWrite(module, module.DatPath);
        }

        protected IFileAccess FileAccess { get; }

        private static void WaitForLoaded(ILazyLoadingModel loadingModel)
        {
            while (!loadingModel.IsLoaded)
            {
                //spin
            }
        }

        private ICodeWrite GetCodeWrite(IKrlModule module, string path)
        {
            if (!codeWriteCache.TryGetValue(path, out var cacheForPath))
            {
                cacheForPath = new Dictionary<IKrlModule, ICodeWrite>();
                codeWriteCache[path] = cacheForPath;
            }
            if (!cacheForPath.TryGetValue(module, out var codeWrite))
            {
                codeWrite = new WorkVisualCodeWrite(path, FileAccess, editorEnvironment.RefactoringManager, module);
                cacheForPath[module] = codeWrite;
            }
            return codeWrite;
        }

        public void Clear()
        {
            codeWriteCache.Clear();
        }
    }
}
