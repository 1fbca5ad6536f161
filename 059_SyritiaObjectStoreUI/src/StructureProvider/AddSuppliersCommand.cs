/*
 * Links objects taken from the clipboard manager into an association of a consumer object. For a
 * list-valued association it inserts or appends them; for a single-valued one it assigns them. The
 * target is fixed by a constructor, either from an association list or from a consumer and a
 * property reflection with index -1. For a list, the consumer and the name are read from the list
 * itself. DoExecute checks that descriptors, consumer and name are set, looks up the property by
 * name when needed, reads its current value as a list, then adds each resolved supplier. The
 * resolved property and list are cached in fields, so a second execution reuses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.Reflection;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	public class AddSuppliersCommand : CommandBase
	{
		private ObjectDescriptor[] descriptors;
		private IDomainObject consumer;
		private string associationName;
		private int index;
		private PropertyInfo association;
		private IDomainObjectList associationList;

		public override string CommandName
		{
			get { return Properties.Resources.AddSuppliersCommandName; }
		}
		public override string CommandDescription
		{
			get { return Properties.Resources.AddSuppliersCommandDescription; }
		}

		public AddSuppliersCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}
		public AddSuppliersCommand(IObjectStore objectStore, ObjectDescriptor[] descriptors, IDomainObjectList associationList, int index)
			: base(objectStore)
		{
			this.descriptors = descriptors;
			this.associationList = associationList;
			this.consumer = associationList.Context;
			this.associationName = associationList.Name;
			this.index = index;
		}
		public AddSuppliersCommand(IObjectStore objectStore, ObjectDescriptor descriptor, IDomainObject consumer, PropertyInfo association)
			: base(objectStore)
		{
			this.descriptors = new ObjectDescriptor[] { descriptor };
			this.consumer = consumer;
			this.associationName = association.Name;
			this.association = association;
			this.index = -1;
		}
		/// <summary>
		/// Delegates to the IDomainObjectList overload; the cast throws InvalidCastException if the
		/// list does not implement that interface.
		/// </summary>
		public AddSuppliersCommand(IObjectStore objectStore, ObjectDescriptor[] descriptors, IList<IDomainObject> associationList, int index)
			: this(objectStore, descriptors, (IDomainObjectList)associationList, index)
		{
		}
		public IDomainObject Consumer
		{
			get { return consumer; }
			set { consumer = value; }
		}
		public string AssociationName
		{
			get { return associationName; }
			set { associationName = value; }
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
			if (consumer == null)
			{
				throw new InvalidOperationException("Consumer is null.");
			}
			if (string.IsNullOrEmpty(associationName))
			{
				throw new InvalidOperationException("AssociationName is null or empty.");
			}
			if (association == null)
			{
				// The lookup runs only when no PropertyInfo was passed to a constructor or found
				// by an earlier execution.
				association = consumer.InterfaceType.AssociationProperty(associationName);
			}
			if (association == null)
			{
				throw new InvalidOperationException("NewAssociationName is invalid");
			}
			if (associationList == null)
			{
				// A property value that is not an IDomainObjectList, including null, leaves the
				// association treated as single-valued.
				associationList = association.GetValue(consumer, null) as IDomainObjectList;
			}
			// Without a list only one supplier can be assigned, so more descriptors are rejected;
			// zero descriptors pass and change nothing.
			if (associationList == null && descriptors.Length > 1)
			{
				throw new InvalidOperationException("Descriptors has invalid length.");
			}
			// Index equal to Count is accepted and inserts at the end.
			if (associationList != null && index > associationList.Count)
			{
				throw new InvalidOperationException("Index out of range.");
			}
            var manager = ObjectStore.ClipboardManager;

            foreach (var descriptor in Descriptors)
            {
                // Unlike the child-pasting command, no root object is passed to GetObject.
                var obj = manager.GetObject(descriptor);

                var supplier = obj as IDomainObject;
                // A role entry is unwrapped to its Supplier object.
                if (supplier == null)
                {
                    var role = obj as IAssociationRoleObject;
                    if (role != null)
                    {
                        supplier = role.Supplier;
                    }
                }

                if (supplier == null)
                {
                    // Suppliers linked for earlier descriptors remain when a later one fails.
                    throw new InvalidOperationException("Descriptors contains invalid items.");
                }
                if (associationList != null)
                {
                    if (index >= 0)
                    {
                        // Post-increment keeps the order: index 0 with two descriptors inserts at
                        // 0 and 1 and leaves Index at 2 afterwards.
                        associationList.Insert(index++, supplier);
                    }
                    else
                    {
                        associationList.Add(supplier);
                    }
                }
                else
                {
                    // Assignment replaces whatever supplier the single-valued association held.
                    association.SetValue(consumer, supplier, null);
                }
            }
		}
	}
}
