/*
 * Chooses and maintains the editor control for the single object selected in the UI framework. On
 * each selection change it tests the object's type in a fixed order. It reuses the current control
 * when it already has the required type, and otherwise creates one by reflection. It then builds a
 * view model by reflection from the selection plus objectStore and atomsServices, and assigns it
 * to the control's Object property. Objects outside the working catalog, and types not handled,
 * get EditorControlNotSupported. The Control setter raises ControlChanged so the host can show the
 * new control.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.Gui.OldEditors;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.MadaConfiguration;

// ReSharper disable once CheckNamespace
namespace BelneVel.CatalogEditor.Gui
{
	public class FormFactory : IDisposable
	{
		private readonly IUIFramework2 uiFramework;

		private readonly IObjectStore objectStore;

		private readonly IAtomsServices atomsServices;

		private readonly Configuration config;

		private Control control;

		/// <summary>
		/// Starts as a fresh object that no selection can equal, so the constructor's first
		/// SetControl always proceeds, even for a null selection.
		/// </summary>
		private object lastSelectedObject = new object();

		public FormFactory(IUIFramework2 uiFramework, IObjectStore objectStore, IAtomsServices atomsServices, Configuration config)
		{
			this.uiFramework = uiFramework;
			this.objectStore = objectStore;
			this.atomsServices = atomsServices;
			this.config = config;
			uiFramework.SelectedObjectChanged += OnUiFramework_SelectedObjectChanged;
			SetControl();
		}

		private void OnUiFramework_SelectedObjectChanged(object sender, EventArgs e)
		{
			var newSelectedObject = uiFramework.GetSingleSelectedObject();
			if (newSelectedObject == lastSelectedObject)
			{
				return;
			}
			// Selecting these kinds leaves both the current editor and lastSelectedObject
			// unchanged.
			if (newSelectedObject is IKinematicMachine || newSelectedObject is IKinematicNode || newSelectedObject is IDrive || newSelectedObject is IMotor || newSelectedObject is IServo)
			{
				return;
			}
			SetControl();
		}

		private void SetControl()
		{
			var selectedObject = uiFramework.GetSingleSelectedObject();

			if (selectedObject == lastSelectedObject)
			{
				return;
			}

			// Recorded before the checks, so that reselecting the same object, supported or not,
			// does nothing.
			lastSelectedObject = selectedObject;

			// Domain objects whose root is not the working catalog are not edited; objects that
			// are not domain objects skip this check.
			if (selectedObject is IDomainObject && DomainObjectsHelper.GetRoot((IDomainObject)selectedObject) != objectStore.Solution.WorkingCatalog)
			{
				SetUnsupportedControl();
				return;
			}

			// The first matching branch wins, so an object that implements several of these
			// interfaces gets the editor of the earliest one.
			if (selectedObject is IActiveDevice)
			{
				this.SetControl<EditorControlPhysicalObject, VMPhysicalObject>(config, selectedObject);
			}
			else if (selectedObject is IPhysicalObject)
			{
				this.SetControl<EditorControlPhysicalObject, VMPhysicalObject>(config, selectedObject);
			}
			else if (selectedObject is IGeometricFrame)
			{
				SetControl<EditorControlBase, VMBaseFrame>(null, selectedObject);
			}
			else if (selectedObject is IGeometricTcp)
			{
				SetControl<EditorControlTcp, VMTcp>(null, selectedObject);
			}
			else if (selectedObject is IDeviceInterface)
			{
				SetControl<EditorControlDeviceInterface, VMDeviceInterface>(null, selectedObject);
			}
			else if (selectedObject is IParameterDescription && ((IParameterDescription)selectedObject).Parent is IDeviceInterface)
			{
				SetControl<EditorControlParameter, VMParameter>(null, selectedObject);
			}
			else if (selectedObject is ICommandSubroutineDescription)
			{
				SetControl<EditorControlCommand, VMCommand>(null, selectedObject);
			}
			else if (selectedObject is ISignalDeclaration)
			{
				SetControl<SignalDeclarationEditor, SignalDeclarationModel>(null, selectedObject);
			}
			else if (selectedObject is ISignalsGroup)
			{
				SetControl<EditorControlFolder, VMFolder>(null, selectedObject);
			}
			else if (selectedObject is IOptionDescription)
			{
				SetControl<OptionDescriptionEditor, OptionDescriptionModel>(null, selectedObject);
			}
			else if (selectedObject is IArchiveFile)
			{
				// The extra null becomes the second view-model argument, so VMKrlFile is built
				// from (file, null, objectStore, atomsServices).
				SetControl<EditorControlKrlFile, VMKrlFile>(null, selectedObject, null);
			}
			else
			{
				SetUnsupportedControl();
			}
		}

		private void SetControl<ControlType, ViewModelType>(object controlParameter, params object[] vmParameters) where ControlType : Control
		{
			Control control;
			// When the current control already has the required type, it stays in place and only
			// its view model is replaced; ControlChanged is not raised in that case.
			if (Control is ControlType)
			{
				control = Control;
			}
			else
			{
				if (controlParameter == null)
				{
					control = (Control)Activator.CreateInstance(typeof(ControlType));
				}
				else
				{
					control = (Control)Activator.CreateInstance(typeof(ControlType), controlParameter);
				}
				if (Control != null)
				{
					// The old editor is given a null Object before disposal, so an editor whose
					// setter unhooks from its previous view model can do that first.
					var objectProperty = Control.GetType().GetProperty("Object");
					if (objectProperty != null)
					{
						objectProperty.SetValue(Control, null, null);
					}
					Control.Dispose();
				}
				Control = control;
			}

			// Arguments are the vmParameters followed by objectStore and atomsServices; for a TCP
			// this gives (tcp, objectStore, atomsServices). The view-model type needs a
			// constructor of that shape, or CreateInstance throws.
			var args = new object[vmParameters.Length + 2];
			for (var i = 0; i < vmParameters.Length; i++)
			{
				args[i] = vmParameters[i];
			}
			args[vmParameters.Length] = objectStore;
			args[vmParameters.Length + 1] = atomsServices;

			var viewModel = (ViewModelType)Activator.CreateInstance(typeof(ViewModelType), args);
			// An editor without a public Object property never receives the view model.
			var property = control.GetType().GetProperty("Object");
			if (property != null)
			{
				property.SetValue(control, viewModel, null);
			}
		}

		private void SetUnsupportedControl()
		{
			// The current editor is emptied even if it is kept; an existing
			// EditorControlNotSupported is reused and ControlChanged is not raised.
			if (Control != null)
			{
				var objectProperty = Control.GetType().GetProperty("Object");
				if (objectProperty != null)
				{
					objectProperty.SetValue(Control, null, null);
				}
			}
			if (!(Control is EditorControlNotSupported))
			{
				Control = new EditorControlNotSupported();
			}
		}

		public event EventHandler ControlChanged;

		public Control Control
		{
			get { return control; }
			set
			{
				// ControlChanged is raised on every assignment, even when the same control is
				// assigned again.
				control = value;
				if (ControlChanged != null)
				{
					ControlChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Only unsubscribes from the UI framework; the current Control is not disposed here.
		/// </summary>
		public void Dispose()
		{
			if (uiFramework != null)
			{
				uiFramework.SelectedObjectChanged -= OnUiFramework_SelectedObjectChanged;
			}
		}
	}
}
