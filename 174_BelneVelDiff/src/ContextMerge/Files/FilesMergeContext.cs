using System;
using System.Windows;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Windows;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.Diff.ContextMerge.Files.IO;
using BelneVel.Diff.ContextMerge.Files.Nodes;
using BelneVel.Diff.ContextMerge.Files.ViewModels;
using BelneVel.Diff.ContextMerge.Files.Views;
using BelneVel.Diff.Properties;
using BelneVel.Merge;
using BelneVel.Merge.UI;

namespace BelneVel.Diff.ContextMerge.Files
{
    /// <summary>
    ///     Implements the files merge operations.
    /// </summary>
    public class FilesMergeContext : IMergeContext, IViewProvider, IDisposable
    {
        private readonly FilesMerger merger;

        private readonly ICommonResourceService2 resourceService;
        private readonly ITransactionService transactionService;
        private readonly IUIFramework2 uiFramework;
        private readonly IDispatcher dispatcher;
        private readonly IMergeProgress mergeProgress;
        private readonly IExternalToolService externalTools;

        private DirectoryMergeNode currentMerge;

        private bool disposed;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FilesMergeContext" /> class.
        /// </summary>
        /// <param name="resourceService">The resource service.</param>
        /// <param name="transactionService">The transaction service.</param>
        /// <param name="uiFramework">The UI framework service.</param>
        /// <param name="dispatcher">The dispatcher for thread invoke.</param>
        /// <param name="mergeProgress">The merge progress UI.</param>
        /// <param name="externalTools">The external tools service.</param>
        public FilesMergeContext(
            ICommonResourceService2 resourceService, 
            ITransactionService transactionService, 
            IUIFramework2 uiFramework, 
            IDispatcher dispatcher,
            IMergeProgress mergeProgress,
            IExternalToolService externalTools)
        {
            this.resourceService = resourceService;
            this.transactionService = transactionService;
            this.uiFramework = uiFramework;
            this.dispatcher = dispatcher;
            this.mergeProgress = mergeProgress;
            this.externalTools = externalTools;

            // The merger shares this context's dispatcher so that its delete actions use the same
            // dispatcher.
            this.merger = new FilesMerger(dispatcher);
        }

        #region IDisposable implementation

        /// <summary>
        ///     Disposés the managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IMergeContext implementation

        /// <summary>
        ///     Gets the description of the <see cref="IMergeContext" />.
        /// </summary>
        public string Description
        {
            get { return Resources.MergeFilesDescription; }
        }

        /// <summary>
        ///     Gets the names of the <see cref="IMergeContext" />.
        /// </summary>
        public string DisplayName
        {
            get { return Resources.MergeFiles; }
        }

        /// <summary>
        ///     Gets the icon of the <see cref="IMergeContext" />.
        /// </summary>
        public object Icon
        {
            get { return new Uri("pack://application:,,,/BelneVel.Diff;component/Resources/Files.ico"); }
        }

        /// <summary>
        ///     Determines whether this context can execute with the given target and source paths.
        /// </summary>
        /// <param name="target">A target path or object.</param>
        /// <param name="source">A source path or object.</param>
        /// <returns>Result with indication whether this context can be used.</returns>
        public AvailabilityData IsAvailable(object target, object source)
        {
            // Both sides must be controllers, because ComputePreview and PrepareMerge cast them
            // without checking.
            if (!(target is IDeviceController))
            {
                return new AvailabilityData
                {
                    Available = false
                };
            }

            if (!(source is IDeviceController))
            {
                return new AvailabilityData
                {
                    Available = false
                };
            }

            return new AvailabilityData
            {
                Available = true
            };
        }

        /// <summary>
        ///     Computes the preview of the merge operation of this context.
        /// </summary>
        /// <param name="target">The target root directory.</param>
        /// <param name="source">The source root directory.</param>
        /// <returns>The preview data.</returns>
        public PreviewData ComputePreview(object target, object source)
        {
            var targetRoot = new ExternalFilesWrapper((IDeviceController)target, this.resourceService);
            var sourceRoot = new ExternalFilesWrapper((IDeviceController)source, this.resourceService);

            // The preview builds a full comparison tree and disposes it at once, so every preview
            // reads both projects again.
            using (var merge = this.merger.ComputeChanges(targetRoot, sourceRoot, new FileMergeComparer()))
            {
                // Only the count decides between NoChange and Change; the same count also picks
                // the wording of the text.
                if (merge.Statistic.ModifiedCount == 0)
                {
                    return new PreviewData
                    {
                        ChangeType = MergeChangeType.NoChange,
                        Text = GetPreviewText(merge.Statistic.ModifiedCount)
                    };
                }

                return new PreviewData
                {
                    ChangeType = MergeChangeType.Change,
                    Text = GetPreviewText(merge.Statistic.ModifiedCount)
                };
            }
        }

        /// <summary>
        ///     Prepares the files merge.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="source">The source object.</param>
        public void PrepareMerge(object target, object source)
        {
            var targetRoot = new ExternalFilesWrapper((IDeviceController)target, this.resourceService);
            var sourceRoot = new ExternalFilesWrapper((IDeviceController)source, this.resourceService);

            // The tree is kept until DiscardMerge or Dispose; calling this again replaces the old
            // tree without disposing it.
            this.currentMerge = this.merger.ComputeChanges(targetRoot, sourceRoot, new FileMergeComparer());
        }

        /// <summary>
        ///     Indicates whether this context can complete merge.
        /// </summary>
        public bool CanCompleteMerge()
        {
            return true;
        }

        /// <summary>
        ///     Runs the merge operations of the tree that PrepareMerge computed.
        /// </summary>
        public void CompleteMerge()
        {
            this.merger.ExecuteMergeOperations(this.currentMerge, new FileMergeComparer(), this.mergeProgress);
        }

        /// <summary>
        ///     Discards the merge operation.
        /// </summary>
        public void DiscardMerge()
        {
            // Valid only after PrepareMerge; a call before it, or a second call, throws
            // NullReferenceException.
            this.currentMerge.Dispose();
            this.currentMerge = null;
        }

        #endregion

        #region IViewProvider implementation

        /// <summary>
        ///     Gets the view of this merge context.
        /// </summary>
        /// <returns>The framework element.</returns>
        public FrameworkElement GetView()
        {
            // GetView needs PrepareMerge to have run first; otherwise the view model receives a
            // null merge tree.
            var viewModel = new FileMergeViewModel(
                this.currentMerge,
                this.merger,
                new FileMergeComparerOptions(),
                this.externalTools);

            return new FilesMergeView {
                DataContext = viewModel
            };
        }

        #endregion

        /// <summary>
        ///     Disposés the managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">Indicates whether managed resources can be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // get rid of managed resources
                    this.currentMerge?.Dispose();
                    this.currentMerge = null;
                }
            }

            // Set outside the first check, so repeated calls are harmless; the flag never blocks
            // later use of this object.
            this.disposed = true;
        }

        private static string GetPreviewText(int modificationsCount)
        {
            // Example: 0 gives the no-modification text, 1 the single text, and 5 is formatted
            // into the plural text.
            switch (modificationsCount)
            {
                case 0:
                    return Merge.Properties.Resources.PreviewNoModifications;
                case 1:
                    return Merge.Properties.Resources.PreviewOneModification;
                default:
                    return string.Format( 
                        Merge.Properties.Resources.PreviewMoreModifications,
                        modificationsCount);
            }
        }
    }
}
