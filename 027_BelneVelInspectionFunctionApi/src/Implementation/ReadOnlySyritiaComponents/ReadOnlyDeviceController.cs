using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Syritia.Atom;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
	/// <summary>
	/// <para lang="de">
	/// Nur Lese-Zugriff auf einen <see cref="IDeviceController"/>.<br/><br/>
	///
	/// <b>Empfehlung:</b> Verwenden Sie diese Methode nur wenn nötig,
	/// d.h. wenn Modifikationen am Roboter sicher verhindert werden müssen.
	/// </para>
	/// <para lang="en">
	/// Read-Only access on an <see cref="IDeviceController"/>.<br/><br/>
	///
	/// <b>Recommendation:</b> Use this method only if necessary,
	/// i.e. if modifications to the robot have to be reliably prevented.
	/// </para>
	/// </summary>
	public class ReadOnlyDeviceController : IReadOnlyDeviceController
	{
		/// <summary>
		/// This reference is the only state. Every getter reads through it, every setter and
		/// mutating method throws before touching it, and it never changes after construction.
		/// </summary>
		private readonly IDeviceController deviceController;

		/// <summary>
		/// <para lang="en">Constructor.</para>
		/// <para lang="de">Konstruktor.</para>
		/// </summary>
		public ReadOnlyDeviceController([NotNull] IDeviceController deviceController)
		{
			// Checked eagerly, so a null controller fails here with ArgumentNullException rather
			// than with NullReferenceException at the first forwarded read. The NotNull annotation
			// only informs analysis tools; this check enforces it at run time.
			if (deviceController == null)
			{
				throw new ArgumentNullException("deviceController");
			}

			this.deviceController = deviceController;
		}

		/// <summary>
		/// <para lang="en"><see cref="INotifyPropertyChanged.PropertyChanged">See interface <see cref="INotifyPropertyChanged"/></see>.</para>
		/// <para lang="de"><see cref="INotifyPropertyChanged.PropertyChanged">Siehe Interface <see cref="INotifyPropertyChanged"/></see>.</para>
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.ObjectChanging">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.ObjectChanging">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public event EventHandler<ObjectChangedEventArgs> ObjectChanging;

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.ObjectChanged">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.ObjectChanged">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public event EventHandler<ObjectChangedEventArgs> ObjectChanged;

		/// <summary>
		/// <para lang="en">Removing the current <see cref="IDomainObject"/> is not allowed on readonly device controller.</para>
		/// <para lang="de">Löschen des aktuellen <see cref="IDomainObject"/>s ist beim readonly DeviceController nicht erlaubt.</para>
		/// </summary>
		public void Remove()
		{
			// Remove is refused outright. The wrapped controller is never called, so nothing about
			// its place in the project changes.
			throw new NotSupportedException("Removing the current IDomainObject is not allowed on readonly device controller.");
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.ToString(CultureInfo)">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.ToString(CultureInfo)">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public string ToString(CultureInfo culture)
		{
			// Formatting is forwarded, so the text matches the wrapped controller's for the same
			// culture.
			return this.deviceController.ToString(culture);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.ToString(bool)">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.ToString(bool)">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public string ToString(bool fullName)
		{
			return this.deviceController.ToString(fullName);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.ToString(bool,CultureInfo)">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.ToString(bool,CultureInfo)">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public string ToString(bool fullName, CultureInfo culture)
		{
			return this.deviceController.ToString(fullName, culture);
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.Parent">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.Parent">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public IDomainObject Parent { get { return this.deviceController.Parent; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.Name">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.Name">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public string Name
		{
			get
			{
				return this.deviceController.Name;
			}
			set
			{
				// Assigning throws before the wrapped controller is touched, for any value
				// including null, so a refused rename leaves no partial change.
				throw new NotSupportedException("Setting property Name is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDomainObject.InterfaceType">See interface <see cref="IDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="IDomainObject.InterfaceType">Siehe Interface <see cref="IDomainObject"/></see>.</para>
		/// </summary>
		public Type InterfaceType { get { return this.deviceController.InterfaceType; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainModule.IsModuleHead">See interface <see cref="IDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="IDomainModule.IsModuleHead">Siehe Interface <see cref="IDomainModule"/></see>.</para>
		/// </summary>
		public bool IsModuleHead { get { return this.deviceController.IsModuleHead; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainModule.IsExemplarHead">See interface <see cref="IDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="IDomainModule.IsExemplarHead">Siehe Interface <see cref="IDomainModule"/></see>.</para>
		/// </summary>
		public bool IsExemplarHead { get { return this.deviceController.IsExemplarHead; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainModule.ModuleType">See interface <see cref="IDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="IDomainModule.ModuleType">Siehe Interface <see cref="IDomainModule"/></see>.</para>
		/// </summary>
		public IDomainModuleType ModuleType { get { return this.deviceController.ModuleType; } }

		/// <summary>
		/// <para lang="en"><see cref="IDomainModule.Image">See interface <see cref="IDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="IDomainModule.Image">Siehe Interface <see cref="IDomainModule"/></see>.</para>
		/// </summary>
		public object Image
		{
			get
			{
				return this.deviceController.Image;
			}
			set
			{
				// Image can be read but not replaced. The getter returns the wrapped controller's
				// object as it is.
				throw new NotSupportedException("Setting property Image is not allowed on readonly device controller.");
			}
		}

		Syritia.ObjectStore.ImageItem IDomainModule.Image
		{
			get
			{
				return this.deviceController.Image;
			}
			set
			{
				throw new NotSupportedException("Setting property Image is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.PropertiesRoot">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.PropertiesRoot">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		IPropertiesNode INamedDomainModule.PropertiesRoot { get { return this.deviceController.PropertiesRoot; } }

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.PropertiesRoot">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.PropertiesRoot">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		IPropertiesNode INamedDomainObject.PropertiesRoot { get { return ((INamedDomainObject)this.deviceController).PropertiesRoot; } }

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.Version">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.Version">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		public Version Version
		{
			get
			{
				// Version comes from INamedDomainModule on the wrapped controller, so the cast
				// throws InvalidCastException if it does not implement that interface.
				return ((INamedDomainModule)this.deviceController).Version;
			}
			set
			{
				// Refused for any value, including null.
				throw new NotSupportedException("Setting property Version is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.AccessRights">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.AccessRights">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		IDomainObjectList<IAccessRight> INamedDomainModule.AccessRights { get { return this.deviceController.AccessRights; } }

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.AccessRights">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.AccessRights">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		IDomainObjectList<IAccessRight> INamedDomainObject.AccessRights { get { return ((INamedDomainObject)this.deviceController).AccessRights; } }

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.Description">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.Description">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		string INamedDomainModule.Description
		{
			get
			{
				// INamedDomainModule and INamedDomainObject both declare Description. Each
				// explicit implementation here forwards to the same interface on the wrapped
				// controller, so the two may return different values if the wrapped controller
				// implements them differently.
				return ((INamedDomainModule)this.deviceController).Description;
			}
			set
			{
				// Both Description setters refuse, so neither interface gives a way to write the
				// description through this wrapper.
				throw new NotSupportedException("Setting property Description is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.Description">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.Description">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		string INamedDomainObject.Description
		{
			get
			{
				// The cast selects the INamedDomainObject member of the wrapped controller, not
				// the INamedDomainModule one above.
				return ((INamedDomainObject)this.deviceController).Description;
			}
			set
			{
				// Refused exactly like the INamedDomainModule setter, so the choice of interface
				// does not matter.
				throw new NotSupportedException("Setting property Description is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.Descriptions">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.Descriptions">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		IDomainObjectList<ILanguageText> INamedDomainObject.Descriptions { get { return ((INamedDomainObject)this.deviceController).Descriptions; } }

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.Descriptions">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.Descriptions">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		IDomainObjectList<ILanguageText> INamedDomainModule.Descriptions { get { return this.deviceController.Descriptions; } }

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.DisplayName">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.DisplayName">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		string INamedDomainModule.DisplayName
		{
			get
			{
				// The cast selects INamedDomainModule.DisplayName on the wrapped controller; the
				// INamedDomainObject variant below is forwarded separately.
				return ((INamedDomainModule)this.deviceController).DisplayName;
			}
			set
			{
				// Assigning throws before the wrapped controller is reached, so a refused change
				// leaves no partial update behind.
				throw new NotSupportedException("Setting property DisplayName is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.DisplayName">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.DisplayName">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		string INamedDomainObject.DisplayName
		{
			get
			{
				return ((INamedDomainObject)this.deviceController).DisplayName;
			}
			set
			{
				// Refused like the INamedDomainModule setter above.
				throw new NotSupportedException("Setting property DisplayName is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.GetCustomers()">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.GetCustomers()">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		IList<IDomainObject> INamedDomainModule.GetCustomers()
		{
			// The cast picks the INamedDomainModule overload. The INamedDomainObject one below is
			// forwarded separately, and both return the wrapped controller's list.
			return ((INamedDomainModule)this.deviceController).GetCustomers();
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetCustomers()">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetCustomers()">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		IList<IDomainObject> INamedDomainObject.GetCustomers()
		{
			// Forwarded through INamedDomainObject; the result is whatever the wrapped controller
			// returns for that interface.
			return ((INamedDomainObject)this.deviceController).GetCustomers();
		}

		/// <summary>
		/// <para lang="de">
		/// Gibt alle Konsumenten die zur <see cref="INamedDomainObject"/>-Instanz hinzugefügt wurden zurück.<br/>
		/// So erhält man etwa eine Liste aller Achsen, welche einen bestimmten Antriebsregler (als Argument zur Methode) nutzen.
		/// </para>
		/// <para lang="en">
		/// Lists all customers that were added to the <see cref="INamedDomainObject"/> instance.<br/>
		/// This gives you a list of all the axes that use a certain drive controller (as argument of the method).
		/// </para>
		/// <exception cref="ArgumentNullException">
		/// <para lang="en">Thrown if <paramref name="type"/> is <c>null</c>.</para>
		/// <para lang="de">Wird ausgelöst wenn <paramref name="type"/> = <c>null</c> ist.</para>
		/// </exception>
		/// </summary>
		/// <param name="type">
		/// <para lang="en">the type of the customer objects that should be returned.</para>
		/// <para lang="de">der Typ der Konsumenten-Objekte welche zurückgegeben werden sollen.</para>
		/// </param>
		/// <returns>
		/// <para lang="en">All customers from the <paramref name="type"/> type.</para>
		/// <para lang="de">Alle Kunden vom Typ <paramref name="type"/>.</para>
		/// </returns>
		IList<IDomainObject> INamedDomainModule.GetCustomers(Type type)
		{
			// A null type is passed on unchecked. The ArgumentNullException described above comes
			// from the wrapped controller, not from this class.
			return this.deviceController.GetCustomers(type);
		}

		/// <summary>
		/// <para lang="de">
		/// Gibt alle Konsumenten die zur <see cref="INamedDomainObject"/>-Instanz hinzugefügt wurden zurück.<br/>
		/// So erhält man etwa eine Liste aller Achsen, welche einen bestimmten Antriebsregler (als Argument zur Methode) nutzen.
		/// </para>
		/// <para lang="en">
		/// Lists all customers that were added to the <see cref="INamedDomainObject"/> instance.<br/>
		/// This gives you a list of all the axes that use a certain drive controller (as argument of the method).
		/// </para>
		/// <exception cref="ArgumentNullException">
		/// <para lang="en">Thrown if <paramref name="type"/> is <c>null</c>.</para>
		/// <para lang="de">Wird ausgelöst wenn <paramref name="type"/> = <c>null</c> ist.</para>
		/// </exception>
		/// </summary>
		/// <param name="type">
		/// <para lang="en">the type of the customer objects that should be returned.</para>
		/// <para lang="de">der Typ der Konsumenten-Objekte welche zurückgegeben werden sollen.</para>
		/// </param>
		/// <returns>
		/// <para lang="en">All customers from the <paramref name="type"/> type.</para>
		/// <para lang="de">Alle Kunden vom Typ <paramref name="type"/>.</para>
		/// </returns>
		IList<IDomainObject> INamedDomainObject.GetCustomers(Type type)
		{
			// Same as the INamedDomainModule overload: type is forwarded unchecked, and any
			// exception for null comes from the wrapped controller.
			return ((INamedDomainObject)this.deviceController).GetCustomers(type);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.GetDescription(CultureInfo)">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.GetDescription(CultureInfo)">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		string INamedDomainModule.GetDescription(CultureInfo culture)
		{
			// The culture is passed on unchanged, and this class applies no fallback of its own.
			return this.deviceController.GetDescription(culture);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetDescription(CultureInfo)">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetDescription(CultureInfo)">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		string INamedDomainObject.GetDescription(CultureInfo culture)
		{
			return ((INamedDomainObject)this.deviceController).GetDescription(culture);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainModule.GetDescription(CultureInfo,bool)">See interface <see cref="INamedDomainModule"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainModule.GetDescription(CultureInfo,bool)">Siehe Interface <see cref="INamedDomainModule"/></see>.</para>
		/// </summary>
		string INamedDomainModule.GetDescription(CultureInfo culture, bool fallBackToDefaultCulture)
		{
			// fallBackToDefaultCulture is passed through, so whether a missing translation falls
			// back is decided entirely by the wrapped controller.
			return this.deviceController.GetDescription(culture, fallBackToDefaultCulture);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetDescription(CultureInfo,bool)">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetDescription(CultureInfo,bool)">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		string INamedDomainObject.GetDescription(CultureInfo culture, bool fallBackToDefaultCulture)
		{
			// Same as the INamedDomainModule overload, forwarded through INamedDomainObject.
			return ((INamedDomainObject)this.deviceController).GetDescription(culture, fallBackToDefaultCulture);
		}

		/// <summary>
		/// <para lang="en">(Not allowed on readonly device controller).</para>
		/// <para lang="de">(Nicht gestattet am readonly device controller.)</para>
		/// </summary>
		void INamedDomainModule.SetDescription(CultureInfo culture, string localizedVal)
		{
			// Refused for every culture and value, including null, before either argument is
			// looked at.
			throw new NotSupportedException("Setting the description is not allowed on readonly device controller.");
		}

		/// <summary>
		/// <para lang="en">(Not allowed on readonly device controller).</para>
		/// <para lang="de">(Nicht gestattet am readonly device controller.)</para>
		/// </summary>
		void INamedDomainObject.SetDescription(CultureInfo culture, string localizedVal)
		{
			// Refused like the INamedDomainModule variant, so no description can be written
			// through either interface.
			throw new NotSupportedException("Setting the description is not allowed on readonly device controller.");
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetConnections{T}">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetConnections{T}">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		public System.Collections.Generic.IEnumerable<T> GetConnections<T>(string id = null)
			where T : IDomainObjectConnection
		{
			// The default id of null here applies only to callers using this class type. C# binds
			// default parameter values at compile time from the static type at the call site, so a
			// caller through INamedDomainObject gets that interface's default.
			return this.deviceController.GetConnections<T>(id);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetConnectionSources{TO,TC}">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetConnectionSources{TO,TC}">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		public System.Collections.Generic.IEnumerable<TO> GetConnectionSources<TO, TC>(string id = null)
			where TO : INamedDomainObject
			where TC : IDomainObjectConnection
		{
			// TO and TC are forwarded as given. The meaning of a null id is whatever the wrapped
			// controller gives it.
			return this.deviceController.GetConnectionSources<TO, TC>(id);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetConnectionSinks{TO,TC}">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetConnectionSinks{TO,TC}">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		public System.Collections.Generic.IEnumerable<TO> GetConnectionSinks<TO, TC>(string id = null)
			where TO : INamedDomainObject
			where TC : IDomainObjectConnection
		{
			// Same forwarding as GetConnectionSources; only the direction of the connection
			// differs, and it is handled by the wrapped controller.
			return this.deviceController.GetConnectionSinks<TO, TC>(id);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetConnectionOpposites{TO,TC}">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetConnectionOpposites{TO,TC}">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		public System.Collections.Generic.IEnumerable<TO> GetConnectionOpposites<TO, TC>(string id = null)
			where TO : INamedDomainObject
			where TC : IDomainObjectConnection
		{
			// Same forwarding as the two methods above; this class filters nothing.
			return this.deviceController.GetConnectionOpposites<TO, TC>(id);
		}

		/// <summary>
		/// <para lang="en"><see cref="INamedDomainObject.GetObjectIdentifer">See interface <see cref="INamedDomainObject"/></see>.</para>
		/// <para lang="de"><see cref="INamedDomainObject.GetObjectIdentifer">Siehe Interface <see cref="INamedDomainObject"/></see>.</para>
		/// </summary>
		public string GetObjectIdentifer()
		{
			return this.deviceController.GetObjectIdentifer();
		}

		/// <summary>
		/// The read-only controller is its own product data (its setters throw).
		/// </summary>
		public IProductData ProductData => this;

		/// <summary>
		/// <para lang="en"><see cref="IProductData.SerialNumber">See interface <see cref="IProductData"/></see>.</para>
		/// <para lang="de"><see cref="IProductData.SerialNumber">Siehe Interface <see cref="IProductData"/></see>.</para>
		/// </summary>
		public string SerialNumber
		{
			get
			{
				// SerialNumber and the other product data members are reached by casting the
				// wrapped controller to IProductData. That cast throws InvalidCastException if the
				// controller does not implement IProductData, and it is evaluated on every read,
				// not once.
				return ((IProductData)this.deviceController).SerialNumber;
			}
			set
			{
				// All product data setters refuse, whatever the value, including null and empty
				// strings.
				throw new NotSupportedException("Setting property SerialNumber is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IProductData.ProductName">See interface <see cref="IProductData"/></see>.</para>
		/// <para lang="de"><see cref="IProductData.ProductName">Siehe Interface <see cref="IProductData"/></see>.</para>
		/// </summary>
		public string ProductName
		{
			get
			{
				return ((IProductData)this.deviceController).ProductName;
			}
			set
			{
				throw new NotSupportedException("Setting property ProductName is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IProductData.ProductRevision">See interface <see cref="IProductData"/></see>.</para>
		/// <para lang="de"><see cref="IProductData.ProductRevision">Siehe Interface <see cref="IProductData"/></see>.</para>
		/// </summary>
		public string ProductRevision
		{
			get
			{
				return ((IProductData)this.deviceController).ProductRevision;
			}
			set
			{
				throw new NotSupportedException("Setting property ProductRevision is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IProductData.MaterialNumber">See interface <see cref="IProductData"/></see>.</para>
		/// <para lang="de"><see cref="IProductData.MaterialNumber">Siehe Interface <see cref="IProductData"/></see>.</para>
		/// </summary>
		public string MaterialNumber
		{
			get
			{
				return ((IProductData)this.deviceController).MaterialNumber;
			}
			set
			{
				throw new NotSupportedException("Setting property MaterialNumber is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IProductData.Vendor">See interface <see cref="IProductData"/></see>.</para>
		/// <para lang="de"><see cref="IProductData.Vendor">Siehe Interface <see cref="IProductData"/></see>.</para>
		/// </summary>
		public string Vendor
		{
			get
			{
				return ((IProductData)this.deviceController).Vendor;
			}
			set
			{
				throw new NotSupportedException("Setting property Vendor is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Identifier">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.Identifier">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public string Identifier
		{
			get
			{
				// Identifier belongs to IDeviceController itself, so no cast is needed, unlike the
				// product data members above.
				return this.deviceController.Identifier;
			}
			set
			{
				// Refused for any value, including null.
				throw new NotSupportedException("Setting property Identifier is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.BaseAddress">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.BaseAddress">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public string BaseAddress
		{
			get
			{
				return this.deviceController.BaseAddress;
			}
			set
			{
				// The base address can be read but never changed through this wrapper.
				throw new NotSupportedException("Setting property BaseAddress is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.FieldBusNodes">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.FieldBusNodes">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IFieldBusNode> FieldBusNodes { get { return this.deviceController.FieldBusNodes; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.FirmwareVersion">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.FirmwareVersion">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public string FirmwareVersion
		{
			get
			{
				return this.deviceController.FirmwareVersion;
			}
			set
			{
				// Refused like the other setters; the wrapped firmware version stays as it is.
				throw new NotSupportedException("Setting property FirmwareVersion is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.FirmwareType">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.FirmwareType">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public string FirmwareType
		{
			get
			{
				return this.deviceController.FirmwareType;
			}
			set
			{
				throw new NotSupportedException("Setting property FirmwareVersion is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Language">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.Language">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public string Language
		{
			get
			{
				return this.deviceController.Language;
			}
			set
			{
				throw new NotSupportedException("Setting property Language is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.IsOutOfDate">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.IsOutOfDate">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public bool IsOutOfDate
		{
			get
			{
				// Reports the wrapped controller's flag. Both setting and clearing it are refused.
				return this.deviceController.IsOutOfDate;
			}
			set
			{
				// Refused for both true and false.
				throw new NotSupportedException("Setting property IsOutOfDate is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.ControllerType">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.ControllerType">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public string ControllerType
		{
			get
			{
				return this.deviceController.ControllerType;
			}
			set
			{
				// Refused for any value, so the controller type cannot be changed through this
				// wrapper.
				throw new NotSupportedException("Setting property ControllerType is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.ControllerGeneration">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.ControllerGeneration">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public string ControllerGeneration
		{
			get
			{
				return this.deviceController.ControllerGeneration;
			}
			set
			{
				// Refused like ControllerType above.
				throw new NotSupportedException("Setting property ControllerGeneration is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.ActiveDevices">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.ActiveDevices">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IActiveDevice> ActiveDevices { get { return this.deviceController.ActiveDevices; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.ControllerComponents">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.ControllerComponents">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IControllerComponent> ControllerComponents { get { return this.deviceController.ControllerComponents; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.ExternalFiles">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.ExternalFiles">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IExternalFile> ExternalFiles { get { return this.deviceController.ExternalFiles; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Signals">See interface <see cref="IDeviceController"/></see></para>
		/// <para lang="de"><see cref="IDeviceController.Signals">Siehe Interface <see cref="IDeviceController"/></see></para>
		/// </summary>
		[Obsolete("Use the new, more generic IResourceListDescription & IResourceListElement interfaces to access the signals of a controller.")]
		public IDomainObjectList<IIOSignal> Signals { get { return this.deviceController.Signals; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Resources">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.Resources">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IResourceListDescription> Resources { get { return this.deviceController.Resources; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.SignalGroups">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.SignalGroups">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<ISignalsGroup> SignalGroups { get { return this.deviceController.SignalGroups; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Team">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.Team">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IRoboTeam Team { get { return this.deviceController.Team; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Network">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.Network">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IRobotsNetwork Network { get { return this.deviceController.Network; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.SafetyMaster">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.SafetyMaster">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDeviceController SafetyMaster
		{
			get
			{
				// A controller without a safety master yields null, not a wrapper around null.
				// Passing null to the constructor would throw ArgumentNullException.
				if (this.deviceController.SafetyMaster == null)
				{
					return null;
				}
				// When the controller is its own safety master, this same wrapper is returned. The
				// master then compares equal to the controller for the wrappers just as
				// underneath. Equals is called on the wrapped objects, not on wrappers.
				if (this.deviceController.SafetyMaster.Equals(this.deviceController))
				{
					return this;
				}
				// Any other master is wrapped too, so it is read-only as well. A new wrapper is
				// built on every read, and this class does not override Equals. Two reads
				// therefore return distinct objects that are not Equal to each other, so compare
				// the wrapped data, not references.
				return new ReadOnlyDeviceController(this.deviceController.SafetyMaster);
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.SafetySlaves">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.SafetySlaves">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IDeviceController> SafetySlaves
		{
			get
			{
				// Even reading throws, unlike SafetyMaster. The slave controllers are not
				// reachable through this property, so code that walks a safety group must catch
				// NotSupportedException here.
				throw new NotSupportedException("Getting SafetySlaves is not allowed on readonly device controller.");
			}
			set
			{
				// Replacing the slave list is refused like every other setter.
				throw new NotSupportedException("Setting property SafetySlaves is not allowed on readonly device controller.");
			}
		}

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Options">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.Options">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IOptionDescription> Options { get { return this.deviceController.Options; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.SupportedFeatures">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.SupportedFeatures">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IOptionDescription> SupportedFeatures { get { return this.deviceController.SupportedFeatures; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.SafetyDescription">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.SafetyDescription">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IControllerSafetyDescription SafetyDescription { get { return this.deviceController.SafetyDescription; } }

		/// <summary>
		/// <para lang="en"><see cref="IDeviceController.Connections">See interface <see cref="IDeviceController"/></see>.</para>
		/// <para lang="de"><see cref="IDeviceController.Connections">Siehe Interface <see cref="IDeviceController"/></see>.</para>
		/// </summary>
		public IDomainObjectList<IDomainObjectConnection> Connections { get { return this.deviceController.Connections; } }
	}
}
