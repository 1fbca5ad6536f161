using System;
using System.IO;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Editors.Krl
{
    /// <summary>
    /// Builds one model from every program file under a folder when it is constructed.
    /// </summary>
    public class FileSystemKrlModelManager : IKrlModelManager, IKrlModelSourceManager
    {
        private readonly KrlModel model;

        public FileSystemKrlModelManager(string rootPath)
        {
            // The same error strategy is given to the model and to each parse, so all parse errors
            // go through one handler.
            var errorStrategy = new DefaultErrorStrategy();
            model = new KrlModel(errorStrategy, new DefaultSystemModulesProvider());
            // Walks every subdirectory and filters by extension itself, because the search pattern
            // accepts any file.
            foreach (var file in Directory.GetFiles(rootPath, "*.*", SearchOption.AllDirectories))
            {
                var ext = Path.GetExtension(file);
                // Only .src, .dat and .sub are parsed, matched without regard to case. Other files
                // are ignored.
                if (ext != null &&
                    (ext.Equals(".src", StringComparison.InvariantCultureIgnoreCase) ||
                        ext.Equals(".dat", StringComparison.InvariantCultureIgnoreCase) ||
                        ext.Equals(".sub", StringComparison.InvariantCultureIgnoreCase)))
                {
                    model.Parse(file, errorStrategy);
                }
            }
        }

        #region Events

        public event EventHandler<ActiveSourceChangedEventArgs> ActiveSourceChanged;

		/// <summary>   Event queue for all listeners interested in ModelChanged events. </summary>
		public event EventHandler<ModelChangedEventArgs> ModelChanged
        {
            // Handlers are attached straight to the model's Changed event, so this class never
            // raises ModelChanged itself.
            add { model.Changed += value; }
            remove { model.Changed -= value; }
        }

		/// <summary>   Event queue for all listeners interested in ModelInitialized events. </summary>
		public event EventHandler ModelInitialized;

		/// <summary>   Event queue for all listeners interested in UpdateInProgressChanged events. </summary>
		public event EventHandler UpdateInProgressChanged;

        #endregion Events

        #region Public
        public ILazyLoadingModel GetModel(string fileOrModelPath)
        {
            return null;
        }

        public IKrlModule GetModule(string filePath)
        {
            return null;
        }

        public IKrlModule GetModule(string filePath, bool ensureParsedModule)
        {
            return null;
        }

        public bool Contains(string fileOrModelPath)
        {
            return false;
        }

		public bool Remove(string fileOrModelPath)
        {
            throw new NotImplementedException();
        }

        public void SuppressUpdate(string fileOrModelPath)
        {
            throw new NotImplementedException();
        }

        public void ResumeUpdate(string fileOrModelPath)
        {
            throw new NotImplementedException();
        }

        public void Update(string filePath)
        {
            throw new NotImplementedException();
        }

		/// <summary>
		/// Gets a value indicating whether the update in progress.
		/// </summary>
		/// <value> True if update in progress, false if not. </value>
		public bool UpdateInProgress
        {
            get;
        }

		/// <summary>
		/// Gets or sets a value indicating whether the support ignore krl model parameter.
		/// </summary>
		/// <value> True if support ignore krl model parameter, false if not. </value>
		public bool SupportIgnoreKrlModelParameter { get; set; }

        public IKrlSource GetDefaultSource(string filePath)
        {
            throw new NotImplementedException();
        }

        public IKrlSource GetActiveSource(string filePath)
        {
            throw new NotImplementedException();
        }

        public void RegisterSource(string filePath, IKrlSource source)
        {
            throw new NotImplementedException();
        }

        public IKrlSource UnregisterSource(string filePath)
        {
            throw new NotImplementedException();
        }

        #endregion Public

        #region Protected
        /// <summary>   Raises the the active source changed event. </summary>
        /// <param name="e">    Event information to send to registered event handlers. </param>
        protected virtual void RaiseActiveSourceChanged(ActiveSourceChangedEventArgs e)
        {
            // The null-conditional call lets this run with no subscribers.
            ActiveSourceChanged?.Invoke(this, e);
        }

        /// <summary>   Executes the model initialized on the Initialized event. </summary>
        protected virtual void RaiseModelInitialized()
        {
            ModelInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>   Executes the update in progress changed on the UpdateInProgressChanged event. </summary>
        protected virtual void RaiseUpdateInProgressChanged()
        {
            UpdateInProgressChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion Protected
    }
}
