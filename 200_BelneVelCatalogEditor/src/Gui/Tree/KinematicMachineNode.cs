/*
 * Shows a kinematic machine as a tree node. Its children are the machine's node groups, or its
 * kinematic nodes when it has no groups. In both cases the access rights manager hides entries
 * that are not visible. Double-clicking opens the machine configuration editor for the machine.
 * Deleting removes the machine's external files repository, when one exists, and then the machine,
 * inside one transaction. The children are rebuilt afterwards.
 */
using BelneVel.Atoms.KinematicMachine;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.WorkVisual.View;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.AtomsServices.AccessRights;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using Syritia.ObjectStore;
using Syritia.Archive;
using BelneVel.AtomsServices.Commands;
using System;

namespace BelneVel.CatalogEditor.Gui.Tree
{
    internal class KinematicMachineNode : TreeNodeGeneric<IKinematicMachine>
    {
        #region Fields

        /// <summary>
        /// Stays null until AccessRightsManager is first read. It is then fetched from the node's
        /// services and cached.
        /// </summary>
        private IAccessRightsManager accessRightsManager;
        /// <summary>
        /// Records which kind of children the last rebuild used.
        /// </summary>
        private bool showGroups = true;

        #endregion

        #region Constructors/ Destructors

        public KinematicMachineNode(IStructureProvider provider, ISite site, IKinematicMachine item)
            : base(provider, site, item)
        {
        }

        #endregion

        #region Properties

        public IAccessRightsManager AccessRightsManager
        {
            get
            {
                return this.accessRightsManager ?? (this.accessRightsManager = this.GetService<IAccessRightsManager>());
            }
        }

        public override string DisplayName
        {
            get
            {
                // Falls back to "Machine" when the base name is null.
                return base.DisplayName ?? "Machine";
            }
        }

        public override object Image => DefaultImageAttribute.GetValue(this.Item);

        public override string ImageName => Guid.NewGuid().ToString();

        #endregion

        #region Public Methods

        public override bool OpenEditorOnDoubleClick(out object providedControl, out string titleKey, out string iconKey)
        {
            var viewModel = new MadaConfigurationViewModelWorkVisual(this.Item, this.Item) { Site = this.Site };
            providedControl = new MadaConfigurationMainView(viewModel);

            titleKey = null;
            iconKey = "configureMada";
            return true;
        }

        public override void Delete()
        {
            // The base deletion runs first, outside the transaction started below.
            base.Delete();
            var savePoint = false;
            try
            {
                // The value returned by StartTransactionIf is passed unchanged to the commit or
                // rollback call below.
                savePoint = this.Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Delete");

                // Delete repository
                var externalFilesRepository = ExternalFilesUtilities.GetExternalFilesRepository(this.Item.GetService<IObjectStore>(), this.Item);

                // The repository is removed only if it exists, and before the machine, so both
                // removals share the transaction.
                if (externalFilesRepository.Exists)
                {
                    externalFilesRepository.Remove();
                }

                this.Item.Remove();
                this.Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction(savePoint);
            }
            catch (Exception)
            {
                // On any exception the transaction is rolled back and the exception is not
                // rethrown. The children are rebuilt in either case.
                this.Provider.ObjectStore.CurrentTransactionDomain.RollbackTransaction(savePoint);
            }

            this.UpdateInnerList();
        }

        #endregion

        #region Overrides

        protected sealed override void UpdateInnerList()
        {
            this.InnerList.Clear();
            // Groups take precedence. For example, a machine with two groups and five nodes lists
            // only its visible groups, and none of its nodes directly.
            this.showGroups = this.Item.KinematicNodeGroups.Count > 0;
            if (this.showGroups)
            {
                foreach (var node in this.Item.KinematicNodeGroups)
                {
                    if (this.AccessRightsManager.IsVisible(node))
                    {
                        this.InnerList.Add(node);
                    }
                }
            }
            else
            {
                foreach (var node in this.Item.KinematicNodes)
                {
                    if (this.AccessRightsManager.IsVisible(node))
                    {
                        this.InnerList.Add(node);
                    }
                }
            }

            // A Reset with index -1 asks listeners to reload every child after the list is
            // refilled.
            this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
        #endregion
    }
}
