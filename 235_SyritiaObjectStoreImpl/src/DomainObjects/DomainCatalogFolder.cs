/*
 * A catalog folder domain object with an optional display name of its own. It supplies the
 * constructors and factory overloads the AutomationObject machinery calls to create, copy, clone
 * and load it. The display name is carried through each of those paths: copying, state restore,
 * and reading and writing under the key "displayName". Contents and SubFolders expose the
 * compositions of those names.
 */
using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Data;
using Syritia.Internal.ObjectStore.DomainObjects;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStoreImpl.DomainObjects
{
	/// <summary>
	/// A folder of a catalog holding elements and further folders.
	/// </summary>
	[Serializable]
	public class DomainCatalogFolder : DomainObject, IDomainCatalogFolder, IPersistentObject
	{
		/// <summary>
		/// Null means no name of its own, and DisplayName then shows Name.
		/// </summary>
		[Persistent]
		private string displayName;

		public DomainCatalogFolder()
		{
		}

		public DomainCatalogFolder(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		public DomainCatalogFolder(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		/// <summary>
		/// The copy takes the original's display name, so a copied folder keeps the label it was
		/// shown with.
		/// </summary>
		public DomainCatalogFolder(DomainCatalogFolder original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			this.displayName = original.displayName;
		}

		public DomainCatalogFolder(DomainCatalogFolder original)
			: base(original)
		{
			this.displayName = original.displayName;
		}

		public DomainCatalogFolder(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public string DisplayName
		{
			// Only null falls back. An empty string stays empty: a folder named "Pumps" shows
			// "Pumps" until a display name is set, and setting null restores that.
			get { return this.displayName ?? this.Name; }
			// The change goes through SetField, so an equal value records no memento and raises no
			// event.
			set { this.SetField("DisplayName", ref this.displayName, value); }
		}

		/// <summary>
		/// Each read wraps the "Contents" composition in a new list object.
		/// </summary>
		public IDomainObjectList<IDomainObject> Contents => new CompositionList<IDomainObject>(this, "Contents");

		public IDomainObjectList<IDomainCatalogFolder> SubFolders => new CompositionList<IDomainCatalogFolder>(this, "SubFolders");

		public override Type InterfaceType => typeof(IDomainCatalogFolder);

		/// <summary>
		/// Re-implementing IPersistentObject makes this fixed name replace the assembly-qualified
		/// name that DomainObject would report. Subclasses that do not re-implement it report it
		/// too.
		/// </summary>
		string IPersistentObject.TypeInfo => typeof(DomainCatalogFolder).FullName + ", Syritia.ObjectStoreImpl";

		public override AutomationObject Clone() => new DomainCatalogFolder(this);

		public override AutomationObject Create(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
		{
			return new DomainCatalogFolder(root, container, id, name, index, switches, parent);
		}

		public override AutomationObject Create(AutomationObject original, AutomationComposite parent, CopyArguments args)
		{
			return new DomainCatalogFolder((DomainCatalogFolder)original, parent, args);
		}

		public override AutomationObject Create(AutomationRoot root, string name, InitializeArgs args) => new DomainCatalogFolder(root, name, args);

		protected override void SetState(AutomationObject original)
		{
			base.SetState(original);
			// The display name is restored along with the base state.
			this.displayName = ((DomainCatalogFolder)original).displayName;
		}

		protected override void OnReading(IFieldReader reader)
		{
			base.OnReading(reader);
			// The persisted key is the field name, not the property name. The two must match in
			// reading and writing.
			this.displayName = reader.ReadValue<string>("displayName");
		}

		protected override void OnWriting(IFieldWriter writer)
		{
			base.OnWriting(writer);
			writer.Write("displayName", this.displayName);
		}
	}
}
