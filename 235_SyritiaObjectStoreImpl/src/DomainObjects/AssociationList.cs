/*
 * Presents the targets of an owner's object reference list as a domain object list. Inserting or
 * removing changes the reference list. It also records an undo pair on the root's owner when there
 * is one, raises ListChanged on the owner for this list's name and notifies the property change.
 * The suppliers themselves are never moved or removed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// The suppliers an owner refers to through one association; the suppliers stay where they are owned.
	/// </summary>
	public class AssociationList<T> : DomainObjectList<T>
	{
		private readonly ObjectReferenceListBase references;

		public AssociationList(ObjectReferenceListBase references, string name)
			: base(references.Owner, name)
		{
			this.references = references;
		}

		public override string Relation => "Association";

		protected override IList<AutomationObject> Items => this.references.Targets;

		protected override void InsertCore(int index, AutomationObject item)
		{
			// An index past the end appends. For example, inserting at 10 into three items puts
			// the item at position 3.
			this.references.Insert(System.Math.Min(index, this.Count), item);
			// Undo removes the item again, and redo re-inserts it at the requested index. Nothing
			// is recorded when the root or its owner is missing.
			this.Owner.RootObject?.Owner?.RecordUndo(() => this.references.Remove(item), () => this.references.Insert(index, item));
			this.Owner.RaiseListChanged(this.Name, ListChangedType.ItemAdded, index);
			this.Owner.NotifyChanged(this.Name);
		}

		protected override void RemoveCore(AutomationObject item)
		{
			// The position is captured before removal, so the event and the undo re-insert use the
			// item's old place.
			var index = this.Items.IndexOf(item);
			this.references.Remove(item);
			this.Owner.RootObject?.Owner?.RecordUndo(() => this.references.Insert(index, item), () => this.references.Remove(item));
			this.Owner.RaiseListChanged(this.Name, ListChangedType.ItemDeleted, index);
			this.Owner.NotifyChanged(this.Name);
		}
	}
}
