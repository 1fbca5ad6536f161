namespace BelneVel.Search.Goto
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Syritia.Components;

    using BelneVel.AFApplicationCore;
    using BelneVel.AtomsServices.Interfaces.GoTo;
    using BelneVel.Search.Goto.View;

    /// <summary>
    /// Implementation for goto manager.
    /// </summary>
    public class GotoManager : IGotoManager
    {
        #region Fields

        /// <summary>
        /// List for registered goto provider implementaions.
        /// </summary>
        private readonly IList<IGotoProvider> gotoProviders;

        /// <summary>
        /// Readonly version of goto provider list.
        /// </summary>
        private readonly ReadOnlyCollection<IGotoProvider> readOnlyProviders;

        /// <summary>
        /// Readonly common resource service.
        /// </summary>
        private readonly ICommonResourceService2 commonResourceService;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GotoManager"/> class.
        /// </summary>
        public GotoManager(ICommonResourceService2 commonResourceService)
        {
            // The service is only passed on to each dialog opened by OpenDialog; the manager
            // itself reads no strings from it.
            this.commonResourceService = commonResourceService;
            this.gotoProviders = new List<IGotoProvider>();
            // The read-only wrapper is a live view over gotoProviders, so callers of GotoProviders
            // see later adds and removes but cannot change the list themselves.
            this.readOnlyProviders = new ReadOnlyCollection<IGotoProvider>(this.gotoProviders);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a list with all registered goto provider.
        /// </summary>
        public IList<IGotoProvider> GotoProviders
        {
            get { return this.readOnlyProviders; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Add a goto provider implementation.
        /// </summary>
        /// <param name="gotoProvider">
        /// Goto provider to add.
        /// </param>
        public void AddGotoProvider(IGotoProvider gotoProvider)
        {
            if (gotoProvider == null)
            {
                throw new ArgumentNullException("gotoProvider");
            }

            // A provider already registered is ignored, so registering it twice yields one entry
            // and one query per dialog.
            if (!this.gotoProviders.Contains(gotoProvider))
            {
                this.gotoProviders.Add(gotoProvider);
            }
        }

        /// <summary>
        /// Open goto dialog to choose a goto target.
        /// </summary>
        public void OpenDialog()
        {
            // A new dialog is built on every call, and it snapshots the providers in its
            // constructor, so providers added while it is open are not queried by it.
            using (var gotoDialog = new GoToDialog(this.commonResourceService, this))
            {
                // Disposal after the dialog returns disposes every completion item it gathered.
                TheApplication.ShowWpfDialog(gotoDialog);
            }
        }

        /// <summary>
        /// Remove a goto provider implementation.
        /// </summary>
        /// <param name="gotoProvider">
        /// Goto provider to remove.
        /// </param>
        public void RemoveGotoProvider(IGotoProvider gotoProvider)
        {
            if (gotoProvider == null)
            {
                throw new ArgumentNullException("gotoProvider");
            }

            // Removing a provider that was never added is a silent no-op.
            this.gotoProviders.Remove(gotoProvider);
        }

        #endregion
    }
}
