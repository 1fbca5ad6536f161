/*
 * Extends source management with models and modules looked up by file or model path. It adds
 * per-path update suppression, explicit updates and reporting of whether an update is in progress.
 */
using System;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlModelManager : IKrlModelSourceManager
    {
        ILazyLoadingModel GetModel(string fileOrModelPath);

        IKrlModule GetModule(string filePath);

        /// <summary>
        /// Overload with an ensureParsedModule flag.
        /// </summary>
        IKrlModule GetModule(string filePath, bool ensureParsedModule);

        bool Contains(string fileOrModelPath);

        bool Remove(string fileOrModelPath);

        event EventHandler<ModelChangedEventArgs> ModelChanged;

        /// <summary>
        /// SuppressUpdate and ResumeUpdate take the same path argument and are used as a pair.
        /// </summary>
        void SuppressUpdate(string fileOrModelPath);

        void ResumeUpdate(string fileOrModelPath);

        void Update(string filePath);

        /// <summary>
        /// UpdateInProgressChanged is raised alongside this flag.
        /// </summary>
        bool UpdateInProgress { get; }

        event EventHandler UpdateInProgressChanged;

        bool SupportIgnoreKrlModelParameter { get; set; }
    }
}
