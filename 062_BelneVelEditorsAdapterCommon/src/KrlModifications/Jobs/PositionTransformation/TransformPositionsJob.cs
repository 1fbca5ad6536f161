/*
 * Runs the position transformation over the items a factory supplies. The constructor subscribes
 * to the options' OptionsChanged event and at once pushes the current transformation and frame
 * into every item; each later options change does the same. Items are created on first access and
 * cached for the job's lifetime. Execute gathers a change from each transformation item that is
 * both active and enabled and hands the batch to the refactoring manager. Dispose detaches the
 * event handler, so the options no longer update this job's items.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.KinematicTransformation;
    using Common.Properties;
    using Editors.Common.Contracts;
    using Editors.Common.Refactoring;
    using JetBrains.Annotations;

    public class TransformPositionsJob : IModificationJob
    {
        private readonly ITransformPositionsOptions options;

        private bool disposed;
        private IList<IModificationItem> items;

        public TransformPositionsJob([NotNull] IModificationItemFactory itemFactory,
                                     [NotNull] ITransformPositionsOptions options,
                                     [NotNull] IRefactoringManager refactoringManager)
        {
            if (itemFactory == null)
            {
                throw new ArgumentNullException(nameof(itemFactory));
            }

            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            if (refactoringManager == null)
            {
                throw new ArgumentNullException(nameof(refactoringManager));
            }

            this.ItemFactory = itemFactory;
            this.options = options;
            // Subscribed before the initial update; ItemFactory is assigned first because
            // UpdateItems reads Items, which calls the factory.
            this.options.OptionsChanged += this.OnOptionsChanged;

            this.RefactoringManager = refactoringManager;

            // This first call creates the items, so their first state already reflects the current
            // options.
            this.UpdateItems(options.Transformation, options.Frame);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Implementation of IModificationJob

        public string Name
        {
            get { return Resources.MovePointsHeader; }
        }

        public IModificationOptions Options
        {
            get { return this.options; }
        }

        public void Execute()
        {
            List<ChangeBase> changesToPerform = this.GetChangesToPerform().ToList();
            // An empty batch is not sent, so with no active and enabled item the manager is not
            // called.
            if (changesToPerform.Count > 0)
            {
                this.RefactoringManager.MakeChanges(changesToPerform, this.Options.Silent, true);
            }
        }

        public IList<IModificationItem> Items
        {
            get
            {
                // The factory is called only while items is null; after that the cached list is
                // returned.
                return this.items ?? (this.items = this.ItemFactory.CreateItems());
            }
        }

        #endregion

        internal IModificationItemFactory ItemFactory { get; private set; }

        internal IRefactoringManager RefactoringManager { get; set; }

        /// <summary>
        /// Only the disposing path detaches the handler; the flag turns repeated calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.options.OptionsChanged -= this.OnOptionsChanged;
                }
            }

            this.disposed = true;
        }

        private IEnumerable<ChangeBase> GetChangesToPerform()
        {
            // Items that do not implement ITransformationItem are skipped here and in UpdateItems.
            foreach (ITransformationItem item in this.Items.OfType<ITransformationItem>())
            {
                if (item.IsActive && item.IsEnabled)
                {
                    ChangeBase change = item.CreateChange();
                    if (change != null)
                    {
                        yield return change;
                    }
                }
            }
        }

        private void OnOptionsChanged(object sender, TransformationOptionsChangedEventArgs e)
        {
            this.UpdateItems(e.Transformation, e.TransformationFrame);
        }

        private void UpdateItems(IPositionTransformation transformation, Frame transformationFrame)
        {
            foreach (ITransformationItem item in this.Items.OfType<ITransformationItem>())
            {
                // Each item recomputes its state from its own original position.
                item.Update(transformation, transformationFrame);
            }
        }
    }
}
