using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.UIFramework;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ViewModel;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Technology;

namespace LanviTix.TechnologyManager.Ilf.SoftKeys
{
    /// <summary>
    /// A <see cref="ISoftkeyBar"/> implementation that is used by the Sim-Tech-Manager.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{BarID}")]
    public class SimSoftKeyBar : ISoftkeyBar
    {
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimSoftKeyBar"/> class.
        /// </summary>
        /// <param name="barId">The id for this soft key bar.</param>
        /// <param name="owner">The owning soft key bar set.</param>
        /// <param name="size">Maximum size of the softkeybar.</param>
        public SimSoftKeyBar(string barId, ISoftkeyBarSet owner, int size, IContext currentSoftKeyBarContext, ITechnologyHandlerManager technologyHandlerManager, IEditorEnvironment editorEnvironment)
        {
            this.CurrentSoftKeyBarContext = currentSoftKeyBarContext;
            this.BarID = barId ?? throw new ArgumentNullException(nameof(barId));
            this.OwnerSoftkeyBarSet = owner ?? throw new ArgumentNullException(nameof(owner));
            // Creates exactly size keys numbered 0 to size-1; the host shows 7 buttons, so a
            // larger size makes positions 7 and up throw there.
            this.Softkeys = new List<ISoftkey>(size);

            for (var index = 0; index < size; index++)
            {
                this.Softkeys.Add(new SimSoftKey(index, this, technologyHandlerManager, editorEnvironment));
            }
        }

        /// <summary>
        /// Disposes the soft key bar.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region ISoftkeyBar Members

        /// <summary>
        /// Gets the <see cref="ISoftkeyBarSet"/> that contains this <see cref="ISoftkeyBar"/> instance.
        /// </summary>
        public ISoftkeyBarSet OwnerSoftkeyBarSet { get; }

        /// <summary>
        /// Gets the unique id of this <see cref="ISoftkeyBar"/> instance.
        /// </summary>
        public string BarID { get; }


        /// <summary>
        /// Gets a list of <see cref="SimSoftKey"/> that are part of this soft key bar.
        /// </summary>
        public IList<ISoftkey> Softkeys { get; }

        /// <summary>
        /// Returns the soft key by the given id.
        /// </summary>
        /// <param name="id">(hardly unique) id which is hard coded in the softkey bar definition.</param>
        /// <returns>First matching softkey.</returns>
        public ISoftkey GetSoftkey(string id)
        {
            // IDs need not be unique; the first match by list order wins, null when none.
            return this.Softkeys.FirstOrDefault(x => x.ID == id);
        }

        /// <summary>
        /// Returns true if the soft key bar has a soft key by the given id.
        /// </summary>
        /// <param name="id">(hardly unique) id which is hard coded in the softkey bar definition.</param>
        /// <returns>Any matching softkey existing?</returns>
        public bool ContainsSoftkey(string id)
        {
            return this.Softkeys.Any(x => x.ID == id);
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="ISoftkeyBar"/> instance is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return this.disposed;
            }
        }

        /// <summary>
        /// Shows the softkeybar.
        /// </summary>
        /// <param name="softkeyBarViewName">View for which this softkeybar should be shown; not evaluated here.</param>
        public void Show(string softkeyBarViewName)
        {
            ShowInternal();
        }

        /// <summary>
        /// Shows the softkeybar.
        /// </summary>
        /// <param name="mappedView">View for which this softkeybar should be shown; not evaluated here.</param>
        public void ShowForView(IView mappedView)
        {
            ShowInternal();
        }

        /// <summary>
        /// Hides the soft key bar.
        /// </summary>
        public void Hide()
        {
            // Clearing the shared context makes the host clear its buttons.
            this.IsShown = false;
            CurrentSoftKeyBarContext.Value = null;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ISoftkeyBar"/> instance has been shown (<c>true</c>) or is hidden (<c>false</c>).
        /// </summary>
        public bool IsShown
        {
            get;
            private set;
        }

        /// <summary>
        /// Updates a single or all soft keys.
        /// </summary>
        /// <param name="all"> Should all soft keys be updated or only those that are different?</param>
        public void Update(bool all)
        {
            // Nothing to update
        }

        /// <summary>
        /// Gets or sets user-defined data associated with this <see cref="ISoftkeyBar"/> instance.
        /// </summary>
        public object Tag { get; set; }

        #endregion ISoftkeyBar Members

        public IContext CurrentSoftKeyBarContext { get; }

        #region Private methods

        /// <summary>
        /// Disposes the soft key bar.
        /// </summary>
        /// <param name="disposing">Disposing or not.</param>
        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;
        }

        /// <summary>
        /// Only one bar is current at a time: the previous bar hides, which sets the context to
        /// null, then this bar takes its place, so the host clears before filling.
        /// </summary>
        private void ShowInternal()
        {
            // Change the buttons currently displayed
            (CurrentSoftKeyBarContext.Value as ISoftkeyBar)?.Hide();
            this.IsShown = true;
            this.CurrentSoftKeyBarContext.Value = this;
        }
        #endregion Private methods
    }
}
