using System;
using System.Runtime.Serialization;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// A domain object heading a module; its module type is named after its interface.
	/// </summary>
	[Serializable]
	public abstract class DomainModule : DomainObject, IDomainModule
	{
		protected DomainModule()
		{
		}

		protected DomainModule(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		protected DomainModule(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		protected DomainModule(DomainModule original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
		}

		protected DomainModule(DomainModule original)
			: base(original)
		{
		}

		protected DomainModule(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public IDomainModuleType ModuleType => new DomainModuleType(this.InterfaceType, this);

		/// <summary>Every domain module heads its module (<see cref="IDomainObjectManager.GetModuleHead"/> stops at it).</summary>
		public bool IsModuleHead => true;

		/// <summary>Whether this module is an exemplar of a catalog (lives in a catalog root).</summary>
		public bool IsExemplarHead => this.RootObject is Syritia.ObjectStoreImpl.DomainObjects.DomainRoot root && root.IsCatalog;

		public ImageItem Image
		{
			get { return DefaultImageAttribute.GetImageItem(this); }
			set { DefaultImageAttribute.SetValue(this, value); }
		}

		private sealed class DomainModuleType : IDomainModuleType
		{
			/// <summary>Name of the property that keeps the module's version with the object.</summary>
			private const string VersionProperty = "ModuleVersion";

			private readonly DomainModule module;

			internal DomainModuleType(Type member, DomainModule module)
			{
				this.Member = member;
				this.module = module;
			}

			public string Name => this.Member.Name;

			public string SimpleName => this.Member.Name;

			public Type Member { get; }

			/// <summary>Module types here are made from the object's interface, not taken from a catalog.</summary>
			public string SourceCatalogName => null;

			/// <summary>The version given to the module (for instance a catalog element's catalog version), null when none was given.</summary>
			public Version Version
			{
				get { return Version.TryParse(this.module.GetVirtualProperty<string>(VersionProperty), out var version) ? version : null; }
				set { this.module.SetVirtualProperty(VersionProperty, value?.ToString()); }
			}
		}
	}
}
