using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Top object of one project, catalog or lexicon: hands out ids and creates objects for the store.
	/// </summary>
	[Serializable]
	public abstract class AutomationRoot : AutomationComposite
	{
		private readonly Dictionary<int, AutomationObject> objects = new Dictionary<int, AutomationObject>();
		private int lastId;

		protected AutomationRoot()
		{
		}

		protected AutomationRoot(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		protected AutomationRoot(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		protected AutomationRoot(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>The file this root was read from or is saved to.</summary>
		public string ConnectionString { get; internal set; }

		public IObjectStore Store => this.Owner;

		internal IStoreOwner Owner { get; set; }

		internal int NextId()
		{
			return ++this.lastId;
		}

		internal void Register(AutomationObject obj)
		{
			if (obj.Id > this.lastId)
			{
				this.lastId = obj.Id;
			}

			if (!obj.IsSnapshot)
			{
				this.objects[obj.Id] = obj;
			}
		}

		internal AutomationObject Find(int id)
		{
			return this.objects.TryGetValue(id, out var obj) ? obj : null;
		}

		internal IEnumerable<AutomationObject> AllObjects => this.SelfAndDescendants();

		/// <summary>Creates a new object of <paramref name="type"/> (an interface is resolved to its implementation) in this root, not yet placed.</summary>
		internal AutomationObject CreateObject(Type type, string name)
		{
			var implementation = this.Owner != null ? this.Owner.ResolveImplementation(type) : type;
			var prototype = (AutomationObject)Activator.CreateInstance(implementation, true);
			var obj = prototype.Create(this, name ?? DefaultName(type), InitializeArgs.Default);
			return obj;
		}

		/// <summary>Takes an object created in another root (with its subtree) into this root under new ids.</summary>
		internal void Adopt(AutomationObject obj)
		{
			foreach (var item in obj.SelfAndDescendants().ToList())
			{
				item.RootObject?.objects.Remove(item.Id);
				item.RootObject = this;
				item.Id = this.NextId();
				this.Register(item);
			}
		}

		private static string DefaultName(Type type)
		{
			var name = type.Name;
			return type.IsInterface && name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1]) ? name.Substring(1) : name;
		}
	}
}
