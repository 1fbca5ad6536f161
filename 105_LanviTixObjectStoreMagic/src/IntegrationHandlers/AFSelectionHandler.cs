/*
 * Keeps the 3D world selection and the UI framework selection in step, in both directions.
 * Selecting a sim component finds its domain object through stored system path properties and sets
 * that object, or an EMPTY placeholder, as the UI selection. Changing the UI selection maps the
 * domain object's relative cell path back to a sim component and selects it in the world. The
 * shared suspendReaction flag is raised around each write, so the event that write raises is
 * ignored instead of bouncing back.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using BelneVel.AtomsServices;
using Syritia.ObjectStore;

namespace LanviTix.ObjectStoreMagic.IntegrationHandlers
{
    /// <summary>
    /// This class synchronizes the selection between the AF application and SimPackageObjectStoreMagic.
    /// </summary>
    [Export(typeof(IAfSelectionHandler))]
    [Export(typeof(IPlugin))]
    public class AfSelectionHandler : IPlugin, IAfSelectionHandler
    {
        private readonly ISelectionManager selectionManager;
        private readonly IUIFramework2 uiFramework;
        private readonly IApplication application;
        /// <summary>
        /// A single placeholder instance is used whenever there is nothing to show, so these
        /// handlers never set the UI selection to null.
        /// </summary>
        private readonly SelectionObject emptySelectedObject = new SelectionObject("EMPTY");
        private bool suspendReaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="AfSelectionHandler" /> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Null exception</exception>
        [ImportingConstructor]
        public AfSelectionHandler([Import] ISelectionManager selectionManager, [Import] IApplication application,
            [Import] ISyritiaComponentFramework syritiaComponentFramework)
        {
            this.selectionManager = selectionManager ?? throw new ArgumentNullException(nameof(selectionManager));
            this.application = application ?? throw new ArgumentNullException(nameof(application));

            uiFramework = syritiaComponentFramework.GetService<IUIFramework2>();

            // Both directions are wired at construction; Initialize only adds the layout close
            // hook.
            selectionManager.ComponentSelectionHandler.Selected += SimComponentSelected;
            uiFramework.SelectedObjectChanged += UiFrameworkSelectedObjectChanged;
            suspendReaction = false;
        }

        private void SimComponentSelected(object sender, ItemsSelectedEventArgs e)
        {
            // The flag is true while this handler itself changes a selection, so the resulting
            // event is dropped.
            if (suspendReaction)
            {
                return;
            }

            try
            {
                suspendReaction = true;
                IDomainObject domainObject = null;
                // Only the first selected item is used; an empty selection or a non-component item
                // leaves domainObject null and sets the placeholder.
                if (e?.Items?.FirstOrDefault() is ISimComponent simComponent)
                {
                    // Tries the general system path first and falls back to the device controller
                    // system path.
                    domainObject = Utils.GetDomainObject<IDomainObject>(simComponent, "WoVSystemPath") ??
                                   Utils.GetDomainObject<IDeviceController>(simComponent,
                                       "WoVDeviceControllerSystemPath");
                }

                uiFramework.SelectedObject =
                    domainObject == null ? emptySelectedObject : new SelectionObject(domainObject);
            }
            finally
            {
                // The flag is reset in finally, so an exception from the UI setter does not leave
                // both handlers muted.
                suspendReaction = false;
            }
        }

        private void UiFrameworkSelectedObjectChanged(object sender, EventArgs e)
        {
            if (suspendReaction)
            {
                return;
            }

            if (!(uiFramework.SelectedObject is ISelectedObject selectedObject))
            {
                return;
            }

            if (!(selectedObject.SelectedObject is IDomainObject domainObject))
            {
                return;
            }

            var cellPath = Utils.GetRelativeCellPath(domainObject);

            // When no component matches the cell path directly, falls back to a world component
            // whose controller system path matches case-insensitively and whose robot controller
            // is null, which includes components where GetRobot returns null.
            var simComponent = Utils.GetSimComponent(cellPath) ?? application.World.Components.FirstOrDefault(c =>
                cellPath.Equals(Utils.GetWoVSystemPath(c, "WoVDeviceControllerSystemPath"),
                    StringComparison.OrdinalIgnoreCase) && c.GetRobot()?.RobotController == null);

            // Without a match the world selection stays as it is.
            if (simComponent == null)
            {
                return;
            }

            try
            {
                suspendReaction = true;
                selectionManager.SetSelection(simComponent);
            }
            finally
            {
                suspendReaction = false;
            }
        }

        /// <summary>
        /// <see cref="ISelectionManager.Clear()" />
        /// </summary>
        public void ClearSelections()
        {
            try
            {
                // Both handlers are muted while clearing, so neither side echoes the clear back to
                // the other.
                suspendReaction = true;
                uiFramework.SelectedObject = emptySelectedObject;
                selectionManager.Clear();
            }
            finally
            {
                suspendReaction = false;
            }
        }

        public void Initialize()
        {
            // Every layout close clears both sides, with the UI reset to the placeholder.
            application.LayoutClosed += (sender, args) => ClearSelections();
        }

        public void Exit()
        {
        }
    }
}
