using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreImpl.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Copy, cut and paste of objects with their children. A copy is taken at once into a clipboard root
	/// outside the solution, so later changes of the originals do not reach it; every paste places a new
	/// copy of it. Drag and drop carries <see cref="ObjectDescriptor"/>s ("root name" + path) of the dragged objects.
	/// </summary>
	internal class ClipboardManager : IClipboardManager
	{
		private readonly ObjectStore store;
		private List<AutomationObject> contents = new List<AutomationObject>();

		internal ClipboardManager(ObjectStore store)
		{
			this.store = store;
		}

		public bool IsSupported(object data)
		{
			var objects = Objects(data).ToList();
			return objects.Count > 0 && objects.All(o => !(o is AutomationRoot));
		}

		public void Copy(object data)
		{
			if (!this.IsSupported(data))
			{
				throw new NotSupportedException("Only objects below a root can be copied.");
			}

			var clipboardRoot = this.store.CreateRoot("Clipboard", false);
			clipboardRoot.IsClipboardObject = true;
			this.contents = Objects(data).Select(o => this.store.CopyObject(o, clipboardRoot)).ToList();
		}

		public void Cut(params IObject[] objects)
		{
			this.Copy(objects);
			foreach (var obj in objects)
			{
				obj.Remove();
			}
		}

		public bool CanPaste(IComposite target)
		{
			return this.contents.Count > 0 && target is AutomationObject owner && !(owner.RootObject is DomainRoot root && root.ReadOnly)
				&& this.contents.All(c => FindComposition(owner, c) != null);
		}

		public void Paste(IComposite target)
		{
			var owner = (AutomationObject)target;
			foreach (var item in this.contents)
			{
				var list = FindComposition(owner, item) ?? throw new InvalidOperationException("'" + owner.Name + "' cannot hold '" + item.Name + "'.");
				list.Add((IDomainObject)this.store.CopyObject(item, owner.RootObject));
			}
		}

		/// <summary>Forgets what was copied or cut; nothing can be pasted afterwards.</summary>
		public void ClearClipboard()
		{
			this.contents = new List<AutomationObject>();
		}

		public IDataObject GetDragData(params object[] objects)
		{
			var descriptors = Objects(objects).Select(o => new ObjectDescriptor(o.InterfaceType, this.PathOf(o))).ToArray();
			return new DataObject(ObjectDescriptor.DataFormatName, descriptors);
		}

		public ObjectDescriptor[] GetDropData(IDataObject dataObject)
		{
			return dataObject?.GetData(ObjectDescriptor.DataFormatName) as ObjectDescriptor[];
		}

		public ObjectDescriptor GetDescriptor(object obj)
		{
			return obj is AutomationObject o ? new ObjectDescriptor(o.InterfaceType, this.PathOf(o)) : null;
		}

		/// <summary>The object the descriptor names.</summary>
		public object GetObject(ObjectDescriptor descriptor)
		{
			var separator = descriptor.Path.IndexOf('\\');
			var rootName = separator < 0 ? descriptor.Path : descriptor.Path.Substring(0, separator);
			var root = this.store.SolutionRoots.FirstOrDefault(r => r.Name == rootName);
			return root == null ? null : separator < 0 ? root : this.store.GetDomainObject(root, descriptor.Path.Substring(separator));
		}

		/// <summary>A new copy (not yet placed) of the object the descriptor names, made for the root of <paramref name="target"/>.</summary>
		public object GetObject(ObjectDescriptor descriptor, object target)
		{
			var original = this.GetObject(descriptor) as AutomationObject;
			var root = (target as AutomationObject)?.RootObject;
			return original == null || root == null ? null : this.store.CopyObject(original, root);
		}

		private static IEnumerable<AutomationObject> Objects(object data)
		{
			if (data is AutomationObject obj)
			{
				return new[] { obj };
			}

			return data is IEnumerable items && !(data is string) ? items.OfType<AutomationObject>() : Enumerable.Empty<AutomationObject>();
		}

		/// <summary>The composition of <paramref name="owner"/> holding objects of the item's type; the most specific one first.</summary>
		private static IDomainObjectList FindComposition(AutomationObject owner, AutomationObject item)
		{
			return owner.GetType().GetProperties()
				.Where(p => typeof(IDomainObjectList).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0)
				.Select(p => p.GetValue(owner, null) as IDomainObjectList)
				.Where(l => l != null && l.Relation == "Composition" && l.InterfaceType.IsAssignableFrom(item.InterfaceType))
				.OrderBy(l => l.InterfaceType == typeof(IDomainObject) ? 1 : 0)
				.FirstOrDefault();
		}

		private string PathOf(AutomationObject obj)
		{
			return obj is AutomationRoot ? obj.Name : obj.RootObject.Name + this.store.GetPath((IDomainObject)obj);
		}
	}
}
