/*
 * Keeps an in-memory cache of sidebar elements keyed by file path, created on the first Add, Get
 * or Remove. Each add, change or removal is passed to FileStore and announced through
 * ElementsChanged. Elements are subscribed to their Changed event when added and unsubscribed when
 * removed, so later edits are saved again and announced as Changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace BelneVel.Editors.Common.Sidebars
{
	public class SidebarService : ISidebarService
	{
		#region [present storage of sidebar elements]

		/// <summary>
		/// Null until first use. Add and Remove only touch the entry under the empty-string key.
		/// </summary>
		private Dictionary<string, IList<ISidebarElement>> cachedElements;
		private IElementStore fileStore;

		#endregion

		public IElementStore FileStore
		{
			// The FileElementStore is created on first access and reused afterwards.
			get { return fileStore ?? (fileStore = new FileElementStore()); }
		}

		public event EventHandler<SidebarElementsChangedEventArgs> ElementsChanged;

		/// <summary>
		/// Contains uses the element's equality. An element already cached returns early, with no
		/// save, no extra Changed subscription and no event.
		/// </summary>
		public void Add(ISidebarElement elementToAdd)
		{
			if (cachedElements == null)
			{
				cachedElements = Load();
			}

			IList<ISidebarElement> elements;
			var file = string.Empty;
			if (cachedElements.TryGetValue(file, out elements))
			{
				if (elements.Contains(elementToAdd))
				{
					return;
				}

				elements.Add(elementToAdd);
			}
			else
			{
				cachedElements[file] = new List<ISidebarElement> { elementToAdd };
			}

			FileStore.Save(elementToAdd);

			elementToAdd.Changed += OnElementChanged;

			OnElementsChanged(new SidebarElementsChangedEventArgs(ElementsChangeType.Added, new List<ISidebarElement> { elementToAdd }));
		}

		public void Export(string fileName)
		{
			FileStore.Export(fileName);
		}

		/// <summary>
		/// Because this is an iterator, the cache is created when enumeration starts, not when Get
		/// is called.
		/// </summary>
		public IEnumerable<T> Get<T>() where T : ISidebarElement
		{
			if (cachedElements == null)
			{
				cachedElements = Load();
			}

			foreach (IList<ISidebarElement> element in cachedElements.Values)
			{
				foreach (T item in element.OfType<T>())
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Not an iterator, so the cache is created at the call itself. The key must match exactly.
		/// The result is a live OfType view over the cached list, so elements added later appear
		/// when it is enumerated again.
		/// </summary>
		public IEnumerable<T> Get<T>(string path) where T : ISidebarElement
		{
			if (cachedElements == null)
			{
				cachedElements = Load();
			}

			if (cachedElements.ContainsKey(path))
			{
				return cachedElements[path].OfType<T>();
			}

			return new List<T>();
		}

		/// <summary>
		/// An element missing from an existing list returns without an event. When no empty-key
		/// list exists at all, Removed is still raised.
		/// </summary>
		public void Remove(ISidebarElement elementToRemove)
		{
			if (cachedElements == null)
			{
				cachedElements = Load();
			}

			IList<ISidebarElement> elements;
			if (cachedElements.TryGetValue(string.Empty, out elements))
			{
				if (!elements.Contains(elementToRemove))
				{
					return;
				}

				elements.Remove(elementToRemove);
				FileStore.Delete(elementToRemove);

				elementToRemove.Changed -= OnElementChanged;
			}

			OnElementsChanged(new SidebarElementsChangedEventArgs(ElementsChangeType.Removed, new List<ISidebarElement> { elementToRemove }));
		}

		protected virtual void OnElementsChanged(SidebarElementsChangedEventArgs e)
		{
			// Copying the delegate to a local keeps an unsubscribe between the null check and the
			// call from causing a null invocation.
			EventHandler<SidebarElementsChangedEventArgs> handler = ElementsChanged;
			if (handler != null) handler(this, e);
		}

		private Dictionary<string, IList<ISidebarElement>> Load()
		{
			return new Dictionary<string, IList<ISidebarElement>>();
		}

		/// <summary>
		/// Does nothing until the cache exists. It then hands every element cached under the
		/// editor's exact FilePath to its sidebar. A null FilePath makes ContainsKey throw.
		/// </summary>
		private void LoadSidebarElements(LandaliaTextEditor editor)
		{
			if (editor == null || cachedElements == null)
			{
				return;
			}

			var file = editor.FilePath;

			if (cachedElements.ContainsKey(file))
			{
				foreach (ISidebarElement e in cachedElements[file])
				{
					editor.Sidebar.Add(e);
				}
			}
		}

		private void OnElementChanged(object sender, EventArgs eventArgs)
		{
			// A sender that is not an ISidebarElement reaches Save and the event as null.
			var sidebarElement = sender as ISidebarElement;
			FileStore.Save(sidebarElement);

			OnElementsChanged(new SidebarElementsChangedEventArgs(ElementsChangeType.Changed, new List<ISidebarElement> { sidebarElement }));
		}

	}
}
