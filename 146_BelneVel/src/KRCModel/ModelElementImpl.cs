using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.KRCModel
{
	/// <summary>
	/// Only the root holds services. Additions are forwarded up the tree, and lookups fall back to
	/// the parent and, at the root, to a registered ISite.
	/// </summary>
	public abstract class ModelElementImpl : MarshalByRefObject, IDisposable, IServiceProvider
	{
		protected bool disposed = false;
		protected ModelElementImpl parent;
		private ModelElementImpl root;
		private Dictionary<Type, object> services;

		/// Creates a new instance of ModelElementImpl
		/// <param name="parent">The parent of this model element</param>
		public ModelElementImpl(ModelElementImpl parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Finalizes an instance of the ModelElementImpl class.
		/// </summary>
		~ModelElementImpl()
		{
			// false leaves the service table untouched during finalization.
			Dispose(false);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets the service object of the specified type from the container.
		/// </summary>
		/// <param name="serviceType">An object that specifies the type of service object to get.</param>
		/// <returns>A service object of type service type. -or- null, if there is no service object of type service type.</returns>
		public virtual object GetService(Type serviceType)
		{
			// An element without its own table asks its parent. A root without a table returns
			// null.
			if (services == null)
			{
				if (Parent == null)
				{
					return null;
				}
				return Parent.GetService(serviceType);
			}

			try
			{
				object service = services.ContainsKey(serviceType) ? services[serviceType] : null;

				if (service == null)
				{
					if (Parent != null)
					{
						service = Parent.GetService(serviceType);
					}
					else
					{
						// Without a registered ISite this indexer throws KeyNotFoundException, and
						// the catch below turns that into null.
						ISite owner = services[typeof(ISite)] as ISite;
						
						if (owner != null)
						{
							service = owner.GetService(serviceType);
						}
					}
				}

				return service;
			}
			catch
			{ }

			return null;
		}

		/// <summary>
		/// Parent of this model element. May be null if root.
		/// </summary>
		/// The parent of the model element.
		public ModelElementImpl Parent
		{
			get { return parent; }
			set
			{
				if (!ReferenceEquals(this.parent, value))
				{
					this.parent = value;
					// Clears the cached root so Root walks the tree again. Only this element's own
					// Parent change clears that cache.
					this.root = null;
					OnParentChanged(new EventArgs());
				}
			}
		}

		/// <summary>
		/// The root of this model element.
		/// </summary>
		/// While going upwards, the first element not having a parent.
		public ModelElementImpl Root
		{
			get
			{
				if (this.root == null)
				{
					this.root = this;
					while (this.root.Parent != null)
					{
						this.root = this.root.Parent;
					}
				}
				return this.root;
			}
		}

		protected void AddServiceInternal(Type serviceType, object sevice)
		{
			if (Parent != null)
			{
				Parent.AddServiceInternal(serviceType, sevice);

				return;
			}

			if (this.services == null)
			{
				this.services = new Dictionary<Type, object>();
			}

			// Dictionary.Add throws ArgumentException when the type is already registered.
			services.Add(serviceType, sevice);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			// Note disposing has been done.
			disposed = true;

			if (disposing)
			{
				if (this.services != null)
				{
					foreach (object service in this.services.Values)
					{
						ModelElementImpl modelElement = service as ModelElementImpl;

						// Only services this element is parent of get disposed. Services owned
						// elsewhere are merely dropped from the table.
						if ((modelElement != null) && (ReferenceEquals(modelElement.Parent, this)))
						{
							modelElement.Dispose();
						}
					}
					this.services.Clear();
				}
			}
		}

		/// <summary>
		/// Called after the parent of this model element has changed.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnParentChanged(EventArgs e)
		{
		}
	}
}
