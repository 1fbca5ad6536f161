/*
 * Lets the user set the controller firmware type, firmware version and controller generation on
 * kinematic machines of an open catalog solution. GetCommandState and OnExecute both rely on
 * GetSelectedMachines, which turns the UI selection into machines. The first selected machine
 * seeds the dialog's view model. On confirmation, each target machine from GetMachines is
 * rewritten inside one object-store transaction, and the dialog's ApplyForAllElements flag chooses
 * between the selection and the working catalog.
 */
using System;
using Syritia.Components;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AFApplicationCore;
using System.Linq;

using BelneVel.CatalogEditor.Gui.SetProperties;
using BelneVel.MadaConfiguration;

namespace BelneVel.CatalogEditor.Commands
{
    public class SetElementPropertiesCommand : Command
    {
        private readonly IObjectStore objectStore;

        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// Both dependencies are required, and a null argument throws here instead of failing later
        /// in GetCommandState.
        /// </summary>
        public SetElementPropertiesCommand([NotNull] IObjectStore objectStore, [NotNull] IUIFramework2 uiFramework)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.uiFramework = uiFramework ?? throw new ArgumentNullException(nameof(uiFramework));
            this.OriginalName = "CatalogEditor.SetElementPropertiesCommand";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Enabled needs all three conditions: an open solution, of catalog type, with at least
            // one machine found in the selection.
            if (this.objectStore.Solution.IsOpen && this.objectStore.Solution.SolutionType == SolutionType.SOLUTIONTYPECATALOG)
            {
                var selectedMachines = GetSelectedMachines(this.uiFramework);
                if (selectedMachines.Any())
                {
                    return CommandStates.Enabled;
                }
            }
            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            var machine = GetSelectedMachines(this.uiFramework).FirstOrDefault();
            // Without a selected machine, the parameterless view model starts with the first value
            // of each enum and no version.
            var dlgViewModel = machine != null ? new SetPropertiesDialogViewModel(machine.GetFirmwareType(), machine.GetControllerGeneration(), machine.GetFirmwareVersion())
                                             : new SetPropertiesDialogViewModel();
            bool? result = TheApplication.ShowWpfDialog(new SetPropertiesDialogView(dlgViewModel));
            // The dialog result is nullable, and only an explicit true applies changes; false or
            // null leave the machines untouched.
            if (result.GetValueOrDefault(false))
            {
                using (var trans = new OsTrans(this.objectStore, "SetElementProperties"))
                {
                    // With ApplyForAllElements off, the selection is read again here, after the
                    // dialog closed, rather than reusing the machine that seeded the dialog.
                    foreach (var machines in GetMachines(dlgViewModel.ApplyForAllElements))
                    {
                        // All three properties are cleared first and only non-default values are
                        // set again, so picking the default enum member or a blank version removes
                        // that property. For example, a chosen type, a blank version and the
                        // default generation leave only the firmware type on each machine.
                        machines.RemoveFirmwareType();
                        machines.RemoveFirmwareVersion();
                        machines.RemoveControllerGeneration();

                        if (dlgViewModel.FirmwareType != default(ControllerFirmwareType))
                        {
                            machines.SetFirmwareType(dlgViewModel.FirmwareType);
                        }
                        if (!String.IsNullOrWhiteSpace(dlgViewModel.FirmwareVersion))
                        {
                            machines.SetFirmwareVersion(dlgViewModel.FirmwareVersion);
                        }
                        if (dlgViewModel.ControllerGeneration != default(ControllerGenerationType))
                        {
                            machines.SetControllerGeneration(dlgViewModel.ControllerGeneration);
                        }
                    }
                    // EndUpdate runs only after every machine has been processed, and an exception
                    // inside the loop skips it.
                    trans.EndUpdate();
                }
            }
        }

        private IList<IKinematicMachine> GetMachines(bool allMachines)
        {
            if (!allMachines)
            {
                return GetSelectedMachines(this.uiFramework);
            }

            var machines = this.objectStore.Solution.WorkingCatalog.GetChildrenOfType<IKinematicMachine>(true).ToList();
            return machines;
        }

        /// <summary>
        /// Returns a new list that is empty when nothing usable is selected and is never null.
        /// Duplicates are kept, so a machine reached through two selected objects appears twice.
        /// </summary>
        private static IList<IKinematicMachine> GetSelectedMachines(IUIFramework2 uiFramework)
        {
            List<IKinematicMachine> selectedMachines = new List<IKinematicMachine>();
            var selectedObject = uiFramework.SelectedObject as ISelectedObject;

            if (selectedObject == null)
            {
                return selectedMachines;
            }

            List<object> selectedObjects = new List<object>(2);

            // Only one source is used, in order of precedence: the multi-selection list, then the
            // single selected object, then the focused object.
            if (selectedObject.SelectedObjects != null)
            {
                selectedObjects.AddRange(selectedObject.SelectedObjects.Cast<object>());
            }
            else if (selectedObject.SelectedObject != null)
            {
                selectedObjects.Add(selectedObject.SelectedObject);
            }
            else if (selectedObject.FocusedObject != null)
            {
                selectedObjects.Add(selectedObject.FocusedObject);
            }

            foreach (var obj in selectedObjects)
            {
                if (obj is IKinematicMachine domainObject)
                {
                    selectedMachines.Add(domainObject);
                    continue;
                }

                // Objects that are neither machines nor property objects are skipped. A property
                // object adds its value if that value is a machine, or every machine in it if it
                // is a domain object list; a list holding two machines and one other object adds
                // two.
                var propertyObject = obj as Syritia.ObjectStore.DomainObjects.PropertyObject;

                if (propertyObject == null)
                {
                    continue;
                }

                var propertyValue = propertyObject.Value;

                if (propertyValue is IKinematicMachine ikm)
                {
                    selectedMachines.Add(ikm);
                    continue;
                }

                var list = propertyValue as Syritia.ObjectStore.DomainObjects.IDomainObjectList;

                if (list != null)
                {
                    selectedMachines.AddRange(list.OfType<IKinematicMachine>());
                }
            }

            return selectedMachines;
        }
    }
}
