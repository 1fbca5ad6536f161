using System.Collections.Generic;
using Syritia.Internal.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// The children an owner holds in one composition; adding takes an object out of its former parent.
	/// </summary>
	public class CompositionList<T> : DomainObjectList<T>
	{
		public CompositionList(AutomationComposite owner, string name)
			: base(owner, name)
		{
		}

		public override string Relation => "Composition";

		protected override IList<AutomationObject> Items => ((AutomationComposite)this.Owner).GetList(this.Name, false) ?? new List<AutomationObject>();

		protected override void InsertCore(int index, AutomationObject item)
		{
			((AutomationComposite)this.Owner).AttachChild(this.Name, item, index, true);
		}

		protected override void RemoveCore(AutomationObject item)
		{
			((AutomationComposite)this.Owner).DetachChild(item);
		}
	}
}
