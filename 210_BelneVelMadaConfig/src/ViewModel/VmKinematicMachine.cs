/*
 * Wraps a kinematic machine domain object as a view model. The string and enum properties read
 * straight from the domain object and write through SetPropertyOfObject. A list of joint view
 * models mirrors the machine's kinematic nodes. The constructor builds that list and subscribes to
 * ObjectChanged, which rebuilds it, and to PropertyChanged, which is forwarded under the same
 * name. Dispose removes both handlers. A lazily created command imports axis data through a
 * Krc4MadaBuilder on the machine's controller.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfig.CodeGeneration;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;

namespace BelneVel.MadaConfig.ViewModel
{
	public class VMKinematicMachine : VMChild
	{
		/// <summary>
		/// Passed on to Krc4MadaBuilder when axis data is imported.
		/// </summary>
		private readonly IServiceProvider serviceProvider;
		private ObservableCollection<VMKinematicNodeJoint> vmKinematicNodes;
		private RelayCommand importAxisDataFromExtFiles;

		public VMKinematicMachine(VMMadaEditorBase parentEditorViewModel, IDomainObject domainObject, IObjectStore objectStore, IServiceProvider serviceProvider)
			: base(parentEditorViewModel, domainObject, objectStore)
		{
			this.serviceProvider = serviceProvider;
			// The list is filled before the handlers are attached, so the view model has its nodes
			// even if no change event ever arrives.
			UpdateKinematicNodes();
			DomainKinematicMachine.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(kinematicMachine_ObjectChanged);
			DomainKinematicMachine.PropertyChanged += DomainKinematicMachine_PropertyChanged;
		}

		protected override void Dispose(bool disposing)
		{
			// A newly created delegate removes the original handler because delegate equality
			// compares the target and the method.
			DomainKinematicMachine.ObjectChanged -= new EventHandler<ObjectChangedEventArgs>(kinematicMachine_ObjectChanged);
			DomainKinematicMachine.PropertyChanged -= DomainKinematicMachine_PropertyChanged;
			base.Dispose(disposing);
		}

		private void DomainKinematicMachine_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			FirePropertyChanged(e.PropertyName);
		}

		private void kinematicMachine_ObjectChanged(object sender, ObjectChangedEventArgs e)
		{
			// Only a domain-object sender triggers a rebuild, and the rebuild replaces every joint
			// view model rather than updating the list in place.
			if (sender is IDomainObject)
			{
				UpdateKinematicNodes();
			}
		}

		public IKinematicMachine DomainKinematicMachine
		{
			get
			{
				return (IKinematicMachine)domainObject;
			}
		}

		public string DisplayName
		{
			get
			{
				return DomainKinematicMachine.DisplayName;
			}
			set
			{
				SetPropertyOfObject(@"DisplayName", value);
			}
		}

		public string VisualRepresentation
		{
			get
			{
				return DomainKinematicMachine.VisualRepresentation;
			}

			set
			{
				SetPropertyOfObject(@"VisualRepresentation", value);
			}
		}

		public string ProductName
		{
			get
			{
				return DomainKinematicMachine.ProductName;
			}

			set
			{
				SetPropertyOfObject(@"ProductName", value);
			}
		}

		public KinematicTypeEnum KinematikType
		{
			get
			{
				return DomainKinematicMachine.KinematikType;
			}

			set
			{
				SetPropertyOfObject(@"KinematikType", value);
			}
		}

		public string CompatibleDeviceController
		{
			get
			{
				return DomainKinematicMachine.CompatibleDeviceController;
			}

			set
			{
				SetPropertyOfObject(@"CompatibleDeviceController", value);
			}
		}

		public bool GenerateCodeForTransformations
		{
			get
			{
				// Default returned when the stored value cannot be read.
				bool result = true;

				try
				{
					result = DomainKinematicMachine.GetPropertyValue<bool>("GenerateCodeForTransformations");
				}
				catch (ArgumentException)
				{
					// An ArgumentException from the read counts as the value being absent. The
					// getter then stores true inside a transaction and returns true, so reading
					// this property can write to the store.
					using (var transaction = new OsTrans(DomainKinematicMachine))
					{
						DomainKinematicMachine.SetProperty("GenerateCodeForTransformations", result);
						transaction.EndUpdate();
					}
				}

				return result;
			}

			set
			{
				using (var transaction = new OsTrans(DomainKinematicMachine))
				{
					DomainKinematicMachine.SetProperty("GenerateCodeForTransformations", value);
					transaction.EndUpdate();
				}
			}
		}

		public ObservableCollection<VMKinematicNodeJoint> KinematicNodes
		{
			get 
			{
				// Created on first access, which is the UpdateKinematicNodes call from the
				// constructor. After that, the same instance is cleared and refilled, so bindings
				// keep one collection object.
				if (vmKinematicNodes == null)
				{
					vmKinematicNodes = new ObservableCollection<VMKinematicNodeJoint>();
				}
				return vmKinematicNodes;
			}
		}

		protected IServiceProvider ServiceProvider
		{
			get
			{
				return serviceProvider;
			}
		}

		public ICommand ImportAxisDataFromExtFiles
		{
			get
			{
				if (this.importAxisDataFromExtFiles == null)
				{
					this.importAxisDataFromExtFiles =
						new RelayCommand(
							(p) =>
							{
								this.ImportAxisDataFromExtFilesExcecute(p);
							});
				}

				return this.importAxisDataFromExtFiles;
			}
		}

		private void UpdateKinematicNodes()
		{
			KinematicNodes.Clear();
			foreach (var node in DomainKinematicMachine.KinematicNodes)
			{
				KinematicNodes.Add(new VMKinematicNodeJoint(ParentEditorViewModel, node, objectStore));
			}

			FirePropertyChanged("KinematicNodes");
		}

		private object ImportAxisDataFromExtFilesExcecute(object p)
		{
			// The command parameter is not used, and the method always returns null.
			var mb = new Krc4MadaBuilder(this.DomainKinematicMachine.Controller, this.ServiceProvider);

			mb.ImportMada(true);

			return null;
		}
	}
}
