/*
 * Presents an object store model manager and a repository model manager as a single manager. Each
 * path-based call goes to whichever manager the data source switch returns for that path. Because
 * the switch is built not to throw, GetHandler may yield null; lookups then return null or false,
 * and commands do nothing. Events are wired to both managers at once, so a subscriber hears from
 * either one without knowing which handles a path. Aggregate state such as UpdateInProgress and
 * SupportIgnoreKrlModelParameter combines both managers.
 */
#region Usings

using System;
using BelneVel.EditorsAdapter.Common;
using BelneVel.EditorsAdapter.Common.Documents;
using BelneVel.Krl2.Contracts;
using BelneVel.WorkOnline;

#endregion

namespace BelneVel.EditorsAdapter.KrlModelManagers
{
    /// <summary>
    ///     Manage krl models and switch between data sources
    /// </summary>
    public class CombinedKrlModelManager : IKrlModelManager, IKrlModelSourceManager
    {
        // This switch defines how to handle source and model switches between or
        // call to both throw null exceptions during switch phase.
        private readonly DataSourceSwitch<IKrlModelManager> krlModelManagerSwitch;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CombinedKrlModelManager" /> class.
        /// </summary>
        /// <param name="objectStoreKrlModelManager">
        ///     The models provider corresponding to the Atoms object
        ///     <see cref="ObjectStore" /> model provider.
        /// </param>
        /// <param name="repositoryKrlModelManager">The repository <see cref="IKrlModelManager" />.</param>
        public CombinedKrlModelManager(ObjectStoreKrlModelManager objectStoreKrlModelManager,
            RepositoryKrlModelManager repositoryKrlModelManager)
        {
            // ThrowOnSwitchError is false, which is why every call below guards the handler with a
            // null check instead of catching exceptions.
            krlModelManagerSwitch =
                new DataSourceSwitch<IKrlModelManager>(objectStoreKrlModelManager, repositoryKrlModelManager)
                    {ThrowOnSwitchError = false};
        }

        #region IKrlModelSourceManager Members

        /// <summary>
        ///     A new <see cref="IKrlSource" /> is set.
        /// </summary>
        public event EventHandler<ActiveSourceChangedEventArgs> ActiveSourceChanged
        {
            // Subscribing on both variants means a handler added once fires for changes from
            // either manager; remove mirrors add, so no subscription is left behind on one
            // variant.
            add
            {
                krlModelManagerSwitch.ObjectStoreVariant.ActiveSourceChanged += value;
                krlModelManagerSwitch.FileSystemVariant.ActiveSourceChanged += value;
            }
            remove
            {
                krlModelManagerSwitch.ObjectStoreVariant.ActiveSourceChanged -= value;
                krlModelManagerSwitch.FileSystemVariant.ActiveSourceChanged -= value;
            }
        }

        /// <inheritdoc />
        public IKrlSource GetDefaultSource(string filePath)
        {
            // Null when the switch yields no handler for this path, and the same holds for the
            // other source lookups below.
            return krlModelManagerSwitch.GetHandler(filePath)?.GetDefaultSource(filePath);
        }

        /// <inheritdoc />
        public IKrlSource GetActiveSource(string filePath)
        {
            return krlModelManagerSwitch.GetHandler(filePath)?.GetActiveSource(filePath);
        }

        /// <inheritdoc />
        public void RegisterSource(string filePath, IKrlSource source)
        {
            // The registration is silently dropped if no handler is available, so neither manager
            // will know the source afterwards.
            krlModelManagerSwitch.GetHandler(filePath)?.RegisterSource(filePath, source);
        }

        /// <inheritdoc />
        public IKrlSource UnregisterSource(string filePath)
        {
            return krlModelManagerSwitch.GetHandler(filePath)?.UnregisterSource(filePath);
        }

        #endregion

        #region IKrlModelManager Members

        /// <summary>
        ///     A <see cref="KrlModel" /> has changed
        /// </summary>
        public event EventHandler<Krl2.ModelChangedEventArgs> ModelChanged
        {
            // Same both-variants wiring as ActiveSourceChanged, so a model change in either
            // manager reaches the subscriber.
            add
            {
                krlModelManagerSwitch.ObjectStoreVariant.ModelChanged += value;
                krlModelManagerSwitch.FileSystemVariant.ModelChanged += value;
            }
            remove
            {
                krlModelManagerSwitch.ObjectStoreVariant.ModelChanged -= value;
                krlModelManagerSwitch.FileSystemVariant.ModelChanged -= value;
            }
        }

        /// <inheritdoc />
        public event EventHandler UpdateInProgressChanged
        {
            add
            {
                krlModelManagerSwitch.ObjectStoreVariant.UpdateInProgressChanged += value;
                krlModelManagerSwitch.FileSystemVariant.UpdateInProgressChanged += value;
            }
            remove
            {
                krlModelManagerSwitch.ObjectStoreVariant.UpdateInProgressChanged -= value;
                krlModelManagerSwitch.FileSystemVariant.UpdateInProgressChanged -= value;
            }
        }

        /// <inheritdoc />
        public ILazyLoadingModel GetModel(string fileOrModelPath)
        {
            // The argument may be a file path or a model path; routing still goes by that one
            // string.
            return krlModelManagerSwitch.GetHandler(fileOrModelPath)?.GetModel(fileOrModelPath);
        }

        /// <inheritdoc />
        public IKrlModule GetModule(string filePath)
        {
            return krlModelManagerSwitch.GetHandler(filePath)?.GetModule(filePath);
        }

        /// <inheritdoc />
        public IKrlModule GetModule(string filePath, bool ensureParsedModule)
        {
            return krlModelManagerSwitch.GetHandler(filePath)?.GetModule(filePath, ensureParsedModule);
        }

        /// <inheritdoc />
        public bool Contains(string fileOrModelPath)
        {
            var handler = krlModelManagerSwitch.GetHandler(fileOrModelPath);
            // No handler counts as not contained, rather than as an error.
            return handler != null && handler.Contains(fileOrModelPath);
        }

        /// <inheritdoc />
        public bool Remove(string fileOrModelPath)
        {
            var handler = krlModelManagerSwitch.GetHandler(fileOrModelPath);
            // Returns false without removing anything when no handler exists for the path.
            return handler != null && handler.Remove(fileOrModelPath);
        }

        /// <inheritdoc />
        public void SuppressUpdate(string fileOrModelPath)
        {
            // Like the queries above, these calls are skipped when no handler is available
            // during a switch phase.
            krlModelManagerSwitch.GetHandler(fileOrModelPath)?.SuppressUpdate(fileOrModelPath);
        }

        /// <inheritdoc />
        public void ResumeUpdate(string fileOrModelPath)
        {
            krlModelManagerSwitch.GetHandler(fileOrModelPath)?.ResumeUpdate(fileOrModelPath);
        }

        /// <inheritdoc />
        public void Update(string filePath)
        {
            // Update is routed like the queries, so only the manager chosen for this path is asked
            // to update it.
            krlModelManagerSwitch.GetHandler(filePath)?.Update(filePath);
        }

        /// <summary>
        ///     Returns <c>true</c> if an <see cref="IKrlModelManager" /> is currently updating any <see cref="KrlModel" />.
        /// </summary>
        public bool UpdateInProgress => krlModelManagerSwitch.ObjectStoreVariant.UpdateInProgress ||
                                        krlModelManagerSwitch.FileSystemVariant.UpdateInProgress;

        /// <inheritdoc />
        public bool SupportIgnoreKrlModelParameter
        {
            // Support is reported only when both managers support it; for example, true and false
            // give false.
            get => krlModelManagerSwitch.ObjectStoreVariant.SupportIgnoreKrlModelParameter &&
                   krlModelManagerSwitch.FileSystemVariant.SupportIgnoreKrlModelParameter;
            set
            {
                // The setter writes the same value to both managers, keeping them in step.
                krlModelManagerSwitch.ObjectStoreVariant.SupportIgnoreKrlModelParameter = value;
                krlModelManagerSwitch.FileSystemVariant.SupportIgnoreKrlModelParameter = value;
            }
        }

        #endregion
    }
}
