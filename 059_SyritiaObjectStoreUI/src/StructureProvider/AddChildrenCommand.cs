/*
 * Pastes objects from the store's clipboard manager into a composition of a parent object. The
 * composition can be a list-valued property or a single-valued one. The constructors fix the
 * target in one of two ways: from a list, taking the parent and the property name from it, or from
 * a parent and a property reflection with index -1. DoExecute validates the state, resolves any
 * still-missing property or list by reflection, then adds each child. The resolved property and
 * list stay in fields, so later changes to Parent or CompositionName do not re-resolve them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	public class AddChildrenCommand : CommandBase
	{
		private ObjectDescriptor[] descriptors;
		private IDomainObject parent;
		private string compositionName;
		private int index;
		private PropertyInfo composition;
		private IDomainObjectList compositionList;

		public override string CommandName
		{
			get { return Properties.Resources.CopyCommandName; }
		}
		public override string CommandDescription
		{
			get { return Properties.Resources.CopyCommandDescription; }
		}

		public AddChildrenCommand(IObjectStore objectStore)
			: base(objectStore)
		{ 
		}
		/// <summary>
		/// The cast requires the passed list to implement IDomainObjectList; otherwise
		/// InvalidCastException is thrown before any field is set.
		/// </summary>
		public AddChildrenCommand(IObjectStore objectStore, ObjectDescriptor[] descriptors, IList<IDomainObject> compositionList, int index)
			: this(objectStore, descriptors, (IDomainObjectList)compositionList, index)
		{ }

		public AddChildrenCommand(IObjectStore objectStore, ObjectDescriptor[] descriptors, IDomainObjectList compositionList, int index)
			: base(objectStore)
		{
			this.descriptors = descriptors;
			this.compositionList = compositionList;
			this.parent = compositionList.Context;
			this.compositionName = compositionList.Name;
			this.index = index;
		}
		public AddChildrenCommand(IObjectStore objectStore, ObjectDescriptor descriptor, IDomainObject parent, PropertyInfo composition)
			: base(objectStore)
		{
			this.descriptors = new ObjectDescriptor[] { descriptor };
			this.parent = parent;
			this.compositionName = composition.Name;
			this.composition = composition;
			// Index -1 makes DoExecute use Add if the property turns out to hold a list.
			this.index = -1;
		}
		public IDomainObject Parent
		{
			get { return parent; }
			set { parent = value; }
		}
		public string CompositionName
		{
			get { return compositionName; }
			set { compositionName = value; }
		}
		public int Index
		{
			get { return index; }
			set { index = value; }
		}
		public ObjectDescriptor[] Descriptors
		{
			get { return descriptors; }
			set { descriptors = value; }
		}

		protected override void DoExecute()
		{
			if (descriptors == null)
			{
				throw new InvalidOperationException("Descriptors is null.");
			}
			if (parent == null)
			{
				throw new InvalidOperationException("Parent is null.");
			}
			if (string.IsNullOrEmpty(compositionName))
			{
				throw new InvalidOperationException("CompositionName is null or empty.");
			}
			if (composition == null)
			{
				composition = parent.InterfaceType.CompositionProperty(compositionName);
			}
			if (composition == null)
			{
				throw new InvalidOperationException("CompositionName is invalid");
			}
			if (compositionList == null)
			{
				compositionList = composition.GetValue(parent, null) as IDomainObjectList;
			}
			// A single-valued composition holds one child, so more than one descriptor is
			// rejected; an empty array passes and adds nothing.
			if (compositionList == null && descriptors.Length > 1)
			{
				throw new InvalidOperationException("Descriptors has invalid length.");
			}
			// Index equal to Count is allowed and inserts at the end.
			if (compositionList != null && index > compositionList.Count)
			{
				throw new InvalidOperationException("Index out of range.");
			}

			var manager = ObjectStore.ClipboardManager;
			
			foreach (var descriptor in Descriptors)
			{
				var obj = manager.GetObject(descriptor, parent.Root());

				// A clipboard entry that is an association role contributes its Supplier instead.
				var child = obj as IDomainObject;
				if (child == null)
				{
					var role = obj as IAssociationRoleObject;
					if (role != null)
					{
						child = role.Supplier;
					}
				}

				if (child == null)
				{
					// Children added for earlier descriptors stay in place when a later one fails.
					throw new InvalidOperationException("Descriptors contains invalid items.");
				}
				if (compositionList != null)
				{
					if (index >= 0)
					{
						// Post-increment keeps the pasted order: index 2 with three descriptors
						// inserts at 2, 3 and 4 and leaves Index at 5.
						compositionList.Insert(index++, child);
					}
					else
					{
						compositionList.Add(child);
					}
				}
				else
				{
					composition.SetValue(parent, child, null);
				}
			}

		}
	}
}
