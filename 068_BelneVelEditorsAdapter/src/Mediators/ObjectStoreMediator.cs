/*
 * Saves the editor manager's solution-dependent editors whenever the object store's solution is
 * about to be saved, except while a transformation is running. The constructor starts it enabled.
 * OnRun hooks the solution's saving event and turns Enabled off when a transformation starts and
 * back on when it finishes, so saves raised in between leave the editors alone.
 */
namespace BelneVel.EditorsAdapter.Mediators
{
    using System;
    using System.Linq;
    using Syritia.ObjectStore;
    using Common.EditorHandling;
    using JetBrains.Annotations;
    using TransformationService;

    /// <summary>
    /// Mediates between the <see cref="IObjectStore"/> and the <see cref="IEditor"/>s.
    /// </summary>
    public class ObjectStoreMediator : ServiceEventMediatorGeneric<IEditorManager, IObjectStore>
    {
        private readonly ITransformationService transformationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectStoreMediator"/> class.
        /// </summary>
        /// <param name="editorManager">The <see cref="IEditorManager"/>.</param>
        /// <param name="objectStore">The <see cref="IObjectStore"/>.</param>
        /// <param name="transformationService">The <see cref="ITransformationService"/>.</param>
        public ObjectStoreMediator([NotNull] IEditorManager editorManager, [NotNull] IObjectStore objectStore, [NotNull] ITransformationService transformationService)
            : base(editorManager, objectStore)
        {
            if (transformationService == null)
            {
                throw new ArgumentNullException(nameof(transformationService));
            }

            this.transformationService = transformationService;
            this.Enabled = true;
        }

        /// <summary>
        /// Read by OnSolutionSaving and written by the constructor and the two transformation
        /// handlers attached in OnRun.
        /// </summary>
        internal bool Enabled { get; set; }

        protected override void OnRun()
        {
            this.Target.Solution.SolutionSaving += this.OnSolutionSaving;
            this.transformationService.TransformationStarted += (object s, EventArgs e) => { this.Enabled = false; };
            this.transformationService.TransformationFinished += (object s, TransformationFinishedEventArgs e) => { this.Enabled = true; };
        }

        private void OnSolutionSaving(object sender, Syritia.ObjectStore.Model.SolutionCancelEventArgs args)
        {
            // When disabled, the save goes ahead without touching any editor. The cancel args are
            // never used, so the solution save itself is not cancelled here.
            if (!this.Enabled)
            {
                return;
            }

            // ToList takes a copy of the filtered editors before saving begins, so the loop does
            // not enumerate the live editor collection while Save runs.
            var editors = this.Source.Editors.Where(e => e.IsSolutionDependant).ToList();
            foreach (var editor in editors)
            {
                editor.Save();
            }
        }
    }
}
