/*
 * Deletes a controller component and marks the field bus nodes tied to its field bus descriptions
 * for deletion. A marked node gets a Delete property and a copied description. When a description
 * has a parent device, a description with the same vendor, revision, product code and bus category
 * is sought across the controller's components. Its node is marked once all its child nodes are
 * marked. The component itself is removed last.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands.Implementation;

namespace BelneVel.AtomsServices.Commands
{
	public class DeleteControllerComponentCommand : Syritia.ObjectStore.CommandBase, IDeleteControllerComponentCommand
	{
		public DeleteControllerComponentCommand(Syritia.ObjectStore.IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public override string CommandName
		{
			get
			{
				return "DeleteControllerComponentCommand";
			}
		}

		public IControllerComponent ControllerComponent { get; set; }

		/// <summary>
		/// Rejects null before storing it; DoExecute returns without doing anything if the property
		/// is unset.
		/// </summary>
		public void Execute([NotNull] IControllerComponent component)
		{
			if (component == null)
			{
				throw new ArgumentNullException("component");
			}

			ControllerComponent = component;
			Execute();
		}

		protected override void DoExecute()
		{
			if (ControllerComponent == null)
			{
				return;
			}

			// Iterates over an array copy, so changes to the description collection during the
			// loop do not affect the walk.
			foreach (var fieldBusDescription in ControllerComponent.FieldBusDescriptions.ToArray())
			{
				DeleteRelatedFieldBusNode(fieldBusDescription);

				var parentFieldBusDescription = fieldBusDescription.ParentDevice;
				if (parentFieldBusDescription != null)
				{
					// Takes the first description, from any component of the same controller, that
					// matches the parent device on all four fields.
					var deviceGroupFieldBusDescription = ControllerComponent
						.DeviceController
						.ControllerComponents
						.SelectMany(c => c.FieldBusDescriptions)
						.FirstOrDefault(
							d =>
							d.VendorId == parentFieldBusDescription.VendorId && d.Revision == parentFieldBusDescription.Revision
							&& d.ProductCode == parentFieldBusDescription.ProductCode
							&& d.BusCategoryValue == parentFieldBusDescription.BusCategoryValue);

					if (deviceGroupFieldBusDescription != null)
					{
						var deviceGroupFieldBusNode = GetFieldBusNode(deviceGroupFieldBusDescription);

						if (deviceGroupFieldBusNode != null)
						{
							// All is true when the node has no child nodes, so an empty group node
							// is marked as well.
							var allMarkedForDelete = deviceGroupFieldBusNode.ChildNodes.All(
								c => c.PropertiesRoot.GetValue("Delete", false));

							if (allMarkedForDelete)
							{
								FieldBusNodeSetDeleteProperty(deviceGroupFieldBusNode);

								// The group's parent is removed here only when it is not this
								// component, which is removed at the end anyway.
								if (!ReferenceEquals(deviceGroupFieldBusDescription.Parent, ControllerComponent))
								{
									deviceGroupFieldBusDescription.Parent.Remove();
								}
							}
						}
					}
				}
			}

			ControllerComponent.Remove();
		}

		private IFieldBusNode GetFieldBusNode(IFieldBusDescription fieldBusDescription)
		{
			return fieldBusDescription.GetCustomers(typeof(IFieldBusNode)).FirstOrDefault() as IFieldBusNode;
		}

		private void FieldBusNodeSetDeleteProperty(IFieldBusNode fieldBusNode)
		{
			// Copies the node's current description before marking, then points both description
			// properties at the copy.
			var copiedDescription = (IFieldBusDescription)ObjectStore.DomainObjectManager.Copy(fieldBusNode.FieldBusDescription);

			fieldBusNode.PropertiesRoot.SetValue("Delete", true);
			fieldBusNode.CompositeFieldBusDescription = copiedDescription;
			fieldBusNode.FieldBusDescription = copiedDescription;
		}

		private void DeleteRelatedFieldBusNode(IFieldBusDescription fieldBusDescription)
		{
			var fieldBusNode = GetFieldBusNode(fieldBusDescription);

			if (fieldBusNode != null)
			{
				FieldBusNodeSetDeleteProperty(fieldBusNode);
			}
		}
	}
}
