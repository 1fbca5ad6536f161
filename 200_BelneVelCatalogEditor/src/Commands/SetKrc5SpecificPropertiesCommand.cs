/*
 * Lets the user set RampStopTimeWithBrake and SwbTrqFactor on every selected drive of an open
 * machines catalog in one step. GetSelectedDrives reads the drives from the UI selection, both to
 * enable the command and to run it. OnExecute fills a dialog from the first drive's values. If the
 * dialog is confirmed, it rewrites both values on each drive inside one object-store transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CatalogEditor.Gui.SetProperties;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using DriveConverter = BelneVel.MadaConfiguration.MachinesCatalog.Convert.KinematicMachineToMachine.DriveConverter;

namespace BelneVel.CatalogEditor.Commands
{
    public class SetKrc5SpecificPropertiesCommand : Command
    {
        private readonly IObjectStore objectStore;
        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// Both dependencies are required, and a null argument throws ArgumentNullException.
        /// </summary>
        public SetKrc5SpecificPropertiesCommand([NotNull] IObjectStore objectStore, [NotNull] IUIFramework2 uiFramework)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.uiFramework = uiFramework ?? throw new ArgumentNullException(nameof(uiFramework));

            OriginalName = "CatalogEditor.SetKrc5SpecificPropertiesCommand";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // The command is enabled only when a solution is open, that solution is a machines
            // catalog, and the selection yields at least one drive. The selection is read again on
            // every call.
            if (objectStore.Solution.IsOpen &&
                objectStore.Solution.SolutionType == SolutionType.MachinesCatalog &&
                GetSelectedDrives(uiFramework).Any())
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var selectedDrives = GetSelectedDrives(uiFramework).ToList();
            // The dialog is filled from the first drive only, so when several drives are selected,
            // the other drives' current values are not shown. An empty selection leaves both
            // fields empty.
            var initialDrive = selectedDrives.FirstOrDefault();
            var initialDriveParameters = initialDrive == null ? null : DriveConverter.GetDriveParameters(initialDrive);

            var dialogViewModel = new SetKrc5SpecificPropertiesDialogViewModel(
                initialDriveParameters?.RampStopTimeWithBrake?.Value,
                initialDriveParameters?.SwbTrqFactor?.Value);

            var windowResult = TheApplication.ShowWpfDialog(new SetKrc5SpecificPropertiesDialogView(dialogViewModel));
            // A null result counts as false, so a dialog that is closed or cancelled returns
            // without changing any drive.
            if (!(windowResult ?? false))
            {
                return;
            }

            // All drives are changed in one transaction, which EndUpdate commits only after the
            // loop has finished.
            using (var osTrans = new OsTrans(objectStore, "SetKrc5SpecificProperties"))
            {
                foreach (var selectedDrive in selectedDrives)
                {
                    var driveParameters = DriveConverter.GetDriveParameters(selectedDrive);

                    // Both values are removed first, so a field left blank in the dialog clears
                    // that parameter on every drive instead of keeping its old value.
                    driveParameters.RampStopTimeWithBrake.Remove();
                    driveParameters.SwbTrqFactor.Remove();

                    if (!string.IsNullOrWhiteSpace(dialogViewModel.RampStopTimeWithBrake))
                    {
                        driveParameters.RampStopTimeWithBrake.SetValue(new CatalogEditorEnvironmentContext(), Convert.ToDouble(dialogViewModel.RampStopTimeWithBrake));
                    }

                    if (!string.IsNullOrWhiteSpace(dialogViewModel.SwbTrqFactor))
                    {
                        driveParameters.SwbTrqFactor.SetValue(new CatalogEditorEnvironmentContext(), Convert.ToDouble(dialogViewModel.SwbTrqFactor));
                    }
                }

                osTrans.EndUpdate();
            }
        }

        private static IList<IDrive> GetSelectedDrives(IUIFramework2 uiFramework)
        {
            var ret = new List<IDrive>();

            // A selection that is not an ISelectedObject yields an empty list.
            if (!(uiFramework.SelectedObject is ISelectedObject from))
            {
                return ret;
            }

            // Only the first non-null source is used: SelectedObjects, otherwise SelectedObject,
            // otherwise FocusedObject.
            var selectedObjects = new List<object>(2);
            if (from.SelectedObjects != null)
            {
                selectedObjects.AddRange(from.SelectedObjects.Cast<object>());
            }
            else if (from.SelectedObject != null)
            {
                selectedObjects.Add(from.SelectedObject);
            }
            else if (from.FocusedObject != null)
            {
                selectedObjects.Add(from.FocusedObject);
            }

            // Each item may be a drive, a PropertyObject holding a drive, or a PropertyObject
            // holding a domain object list, from which every drive is taken. Anything else is
            // skipped, and duplicates are kept.
            foreach (var obj in selectedObjects)
            {
                if (obj is IDrive drive)
                {
                    ret.Add(drive);
                }
                else if (obj is PropertyObject propertyObject && propertyObject.Value is IDrive subDrive)
                {
                    ret.Add(subDrive);
                }
                else if (obj is PropertyObject propertyObject2 && propertyObject2.Value is IDomainObjectList doList)
                {
                    ret.AddRange(doList.OfType<IDrive>());
                }
            }

            return ret;
        }
    }
}
