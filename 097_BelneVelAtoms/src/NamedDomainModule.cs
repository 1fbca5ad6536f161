namespace BelneVel.Atoms {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using Syritia.Internal.ObjectStore.Data;
    using Syritia.Internal.ObjectStore.DomainObjects;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using BelneVel.Atoms.Extensions;


    /// <summary>
    /// Serializable so the base serialization constructor and GetObjectData can round-trip the
    /// persisted _Version field.
    /// </summary>
    [SerializableAttribute()]
    public class NamedDomainModule : Syritia.Internal.ObjectStore.DomainObjects.DomainModule, INamedDomainModule, Syritia.ObjectStore.DomainObjects.IDomainModule
    {
        
        /// <summary>
        /// Cached text of the project path hash code. It is set only in GetObjectIdentifer and
        /// cleared nowhere in this class, so it keeps the first value computed.
        /// </summary>
        private string objectIdentifier;
        
        /// <summary>
        /// Persistent marks this field for the object store; OnReading and OnWriting carry it under
        /// the key "_Version".
        /// </summary>
        [Syritia.ObjectStore.DomainObjects.PersistentAttribute()]
        private System.Version _Version;

        /// <summary>
        /// The localized description in the current UI culture.
        /// </summary>
        public virtual string Description
        {
            get
            {
                    // Reads through GetDescription without default-culture fallback, so a language
                    // with no stored text does not borrow the default culture's text.
                    return this.GetDescription(CultureInfo.CurrentUICulture);
            }
            set
            {
                    // The change notification comes from SetDescription, which raises it only when
                    // the language matches the current UI language.
                    this.SetDescription(CultureInfo.CurrentUICulture, value);
            }
        }
        
	    /// <summary>
	    /// Gets all the connected objects from specified type TO and with the specified connection id, which
	    /// opposite to this object.
	    /// </summary>
	    /// <typeparam name="TO">the type of objects to be found.</typeparam>
	    /// <typeparam name="TC">the type of connections to be considered.</typeparam>
	    /// <param name="id">the connection identifier of the connection, which has to be considered.</param>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual IEnumerable<TO> GetConnectionOpposites<TO, TC>(string id = null) where TO : INamedDomainObject
            where TC : IDomainObjectConnection
        {
            // Matches are buffered in a list and de-duplicated only at the end, so the connections
            // are enumerated once.
            List<TO> result = new List<TO>();
            foreach (TC conn in this.GetConnections<TC>(id))
            {
                // If this object is the source, the sink is the opposite. Otherwise the connection
                // was reached as a consumer from the sink side, so the source is taken.
                if ((conn.Source == this) && (conn.Sink is TO))
                    result.Add((TO)conn.Sink);
                else if (conn.Source is TO)
                    result.Add((TO)conn.Source);
            }
            // Several connections can link the same pair of objects. Distinct keeps one entry per
            // object, using the default equality of TO.
            return result.Distinct();
        }

	    /// <summary>
	    /// Gets all sink connected objects of specified type TO and with the specified connection id, which
	    /// are not equal this object (self).
	    /// </summary>
	    /// <typeparam name="TO">the type of objects to be found.</typeparam>
	    /// <typeparam name="TC">the type of connections to be considered.</typeparam>
	    /// <param name="id">the connection identifier of the connection, which has to be considered.</param>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual IEnumerable<TO> GetConnectionSinks<TO, TC>(string id = null) where TO : INamedDomainObject
            where TC : IDomainObjectConnection
        {
            List<TO> result = new List<TO>();
            foreach (TC conn in this.GetConnections<TC>(id))
            {
                // Skips connections whose sink is this object, so only the far ends are returned.
                if ((conn.Sink != this) && (conn.Sink is TO))
                    result.Add((TO)conn.Sink);
            }
            return result.Distinct();
        }

	    /// <summary>
        /// Gets all source connected objects of specified type TO and with the specified connection id, which
        /// are not equal this object (self).
        /// </summary>
        /// <typeparam name="TO">the type of objects to be found.</typeparam>
        /// <typeparam name="TC">the type of connections to be considered.</typeparam>
        /// <param name="id">the connection identifier of the connection, which has to be considered.</param>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual IEnumerable<TO> GetConnectionSources<TO, TC>(string id = null) where TO : INamedDomainObject
            where TC : IDomainObjectConnection
        {
            List<TO> result = new List<TO>();
            foreach (TC conn in this.GetConnections<TC>(id))
            {
                // Skips connections whose source is this object, so only the far ends are
                // returned.
                if ((conn.Source != this) && (conn.Source is TO))
                    result.Add((TO)conn.Source);
            }
            return result.Distinct();
        }
        
	    /// <summary>
	    /// Gets all connections (of type T and its connection id is equal to specified id or id is null) that
	    /// refer to this object.
	    /// </summary>
        /// <typeparam name="T">the type of connections to get.</typeparam>
	    /// <param name="id">the connection identifier of the connection, which has to be consumed. When
        /// null then each identifier is considered.</param>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public System.Collections.Generic.IEnumerable<T> GetConnections<T>(string id = null) where T : IDomainObjectConnection
        {
            // A null id matches every connection. Otherwise ConnectionId must equal id exactly
            // (ordinal, case-sensitive). The filter runs lazily on each enumeration.
            return this.GetConsumers<T>().Where(c => id == null || c.ConnectionId == id);
        }

	    /// <summary>
	    /// Gets all customers that are domain objects. Customers which are no IDomainObjects, such as drawing
	    /// blocks, are not part of the result.
	    /// </summary>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual IList<IDomainObject> GetCustomers()
        {
            // Passing null selects the unfiltered customer query below.
            return GetCustomers(null);
        }

	    /// <summary>
	    /// Gets all customers of specified type <paramref name="type"/> that are domain objects. Customers
	    /// which are no IDomainObjects, such as drawing blocks, are not part of the result.
	    /// </summary>
	    /// <param name="type">the type of the customer objects, or null for customers of any type.</param>
        [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual IList<IDomainObject> GetCustomers(Type type)
        {
            // A null type calls the overload without a type filter, because the typed overload is
            // not called with null.
            var customers = type == null ? ((IObject)this).GetCustomers() : ((IObject)this).GetCustomers(type);
            // Capacity is set to the total customer count, the most the result can hold once
            // non-domain objects are dropped.
            var holder = new List<IDomainObject>(customers.Count);
            // Customers that are not IDomainObject are skipped rather than cast, so mixed customer
            // lists never throw here.
            foreach (var customer in customers)
                if (customer is IDomainObject)
                    holder.Add((IDomainObject)customer);
            return holder;
        }
        
	    /// <summary>
	    /// Return the current value of the localized description.
	    /// </summary>
	    /// <param name="culture">The culture which language decides for value to get.</param>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual string GetDescription(CultureInfo culture)	
        {
            // Same as calling the two-argument overload with fallBackToDefaultCulture false.
            return this.GetDescription(culture, false);
        }

	    /// <summary>
	    /// Return the current value of the localized description.
	    /// </summary>
	    /// <param name="culture">The culture which language decides for value to get.</param>
	    /// <param name="fallBackToDefaultCulture">Indicates whether the value of the default culture is to
	    /// be respected, too.</param>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual string GetDescription(CultureInfo culture, bool fallBackToDefaultCulture)	
        {
            return DefaultDescriptionAttribute.InternalGetValue(this, this.ObjectStore, culture,
                    fallBackToDefaultCulture);
        }

	    /// <summary>
	    /// This method returns the hash code of the project path and caches it for later use. So for each object
	    /// the project path has to be computed only once.
	    /// </summary>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public string GetObjectIdentifer()
        {
                // Computed on first call and reused afterwards. Invariant culture keeps the text
                // independent of the thread culture, so a hash of -12345 is always written
                // "-12345".
                return objectIdentifier ?? (objectIdentifier = this.GetProjectPathHashCode().ToString(CultureInfo.InvariantCulture));
        }

	    /// <summary>
	    /// Sets the localized value of the specified language culture. Do not write logic here, which is not
	    /// required within this model. If domain specific logic is necessary, work with PropertyChanged in the
	    /// other tier.
	    /// </summary>
	    /// <param name="culture">The <see cref="CultureInfo" /> that defines the language to address for.</param>
	    /// <param name="localizedVal">The related localized value to set.</param>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual void SetDescription(CultureInfo culture, string localizedVal)
        {
            // write current value
            DefaultDescriptionAttribute.InternalSetValue(this, this.ObjectStore, culture, localizedVal);
            // Languages are compared by three-letter name, so writing for en-GB while the UI is
            // en-US ("eng" for both) raises Description. Writing for de-DE ("deu") does not.
            if (culture.ThreeLetterISOLanguageName == CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName)
                OnPropertyChanged("Description");
        }
        


        /// <summary>
        /// Initializes a new instance of type NamedDomainModule.
        /// </summary>
        public NamedDomainModule()
        {
        }

        /// <summary>
        /// Initializes a new instance of type NamedDomainModule.
        /// </summary>
        /// <param name="root">The corresponding object store.</param>
        /// <param name="container">The container where the new instance is stored.</param>
        /// <param name="id">The identifier for the new instance.</param>
        /// <param name="name">The name of the new object to be created, unique within the container.</param>
        /// <param name="index">The unique index within the container.</param>
        /// <param name="switches">The flags of the new object.</param>
        /// <param name="parent">The owner of the new object in the composition hierarchy.</param>
        public NamedDomainModule(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent) : 
                base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of type NamedDomainModule.
        /// </summary>
        /// <param name="root">The corresponding object store.</param>
        /// <param name="name">The name of the new object to be created, unique within the container.</param>
        /// <param name="args">The arguments to specify all requirements for creation.</param>
        public NamedDomainModule(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args) : 
                base(root, name, args)
        {
            // Only this creation path sets up the PropertiesRoot composition with one entry of
            // IPropertiesNode. The copy paths take it from the base copy.
            this.InitializeComposition("PropertiesRoot", typeof(IPropertiesNode), 1);
        }
        
        /// <summary>
        /// Initializes a new instance of this object as a copy of the stated object.
        /// </summary>
        /// <param name="original">The original object to be copied.</param>
        /// <param name="parent">The composite that is to own the created instance.</param>
        /// <param name="args">Arguments to controll the copy operation such as context specific options.</param>
        public NamedDomainModule(NamedDomainModule original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args) : 
                base(original, parent, args)
        {
            // Runs after the base copy, so the base state exists before _Version is taken from the
            // original.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of this object as a copy of the stated object.
        /// </summary>
        /// <param name="original">The original object to be copied.</param>
        public NamedDomainModule(NamedDomainModule original) : 
                base(original)
        {
            // Clone goes through this constructor, so the clone gets the original's Version.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of this deserialized from the passed SerializationInfo and
        /// StreamingContext data.
        /// </summary>
        /// <param name="info">The SerializationInfo object.</param>
        /// <param name="context">The StreamingContext object.</param>
        public NamedDomainModule(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context)
        {
            // The key must stay "_Version" to match GetObjectData, or a deserialized object throws
            // for a missing entry.
            _Version = ((System.Version)(info.GetValue("_Version", typeof(System.Version))));
        }
        
        [Syritia.ObjectStore.DefaultNameAttribute()]
        public string DisplayName
        {
            get
            {
                // DisplayName has no backing field here. It is a virtual property kept by the base
                // under the name "DisplayName".
                return base.GetVirtualProperty<string>("DisplayName");
            }
            set
            {
                base.SetVirtualProperty<string>("DisplayName", value);
            }
        }
        
        public Syritia.ObjectStore.DomainObjects.IDomainObjectList<ILanguageText> Descriptions
        {
            get
            {
                // Each get returns a new list wrapper over the "Descriptions" composition, so two
                // reads are not the same reference.
                return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<ILanguageText>(this, "Descriptions");
            }
        }
        
        public IPropertiesNode PropertiesRoot
        {
            get
            {
                // Resolved by name from the composition created in the initializing constructor.
                return base.GetComposition<IPropertiesNode>("PropertiesRoot");
            }
        }
        
        /// <summary>
        /// List of AccessRights assigned to this schematics.
        /// </summary>
        public Syritia.ObjectStore.DomainObjects.IDomainObjectList<IAccessRight> AccessRights
        {
            get
            {
                // A new wrapper over the "AccessRights" composition is built on every get.
                return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IAccessRight>(this, "AccessRights");
            }
        }
        
        public virtual System.Version Version
        {
            get
            {
                return this._Version;
            }
            set
            {
                // Goes through SetField under the public name "Version", unlike serialization,
                // which uses "_Version".
                this.SetField<System.Version>("Version", ref this._Version, value);
            }
        }

        /// <summary>
        /// Reports the interface this object is exposed as in the store.
        /// </summary>
        public override Type InterfaceType
        {
            get
            {
                // Returns INamedDomainModule, not IDomainModule, so the model treats this as a
                // named module.
                return typeof(INamedDomainModule);
            }
        }
        
        /// <summary>
        /// Returns a clone (shallow copy) of this object.
        /// </summary>
        /// <returns>The new clone object.</returns>
        public override AutomationObject Clone()
        {
            // Shallow clone through the copy constructor; SetState carries over Version only.
            return new NamedDomainModule(this);
        }

        /// <summary>
        /// Sets the states of this object to those of the original.
        /// </summary>
        /// <param name="original">The original object to get state from.</param>
        protected override void SetState(AutomationObject original)
        {
            // The base state is applied first, then the fields this class adds.
            base.SetState(original);
            // An "as" cast hands the typed overload the NamedDomainModule-specific state.
            this.SetState(original as NamedDomainModule);
        }

        private void SetState(NamedDomainModule original)
        {
           // System.Version overloads != as a value comparison, so an equal version such as 1.2
           // against 1.2 raises no Version notification.
           if ((this._Version != original._Version))
            {
                this._Version = original._Version;
                this.OnPropertyChanged("Version");
            }
        }
        
        /// <summary>
        /// Factory method to create a new instance.
        /// </summary>
        /// <param name="root">The corresponding object store.</param>
        /// <param name="container">The container where the new instance is stored.</param>
        /// <param name="id">The identifier for the new instance.</param>
        /// <param name="name">The name of the new object to be created, unique within the container.</param>
        /// <param name="index">The unique index within the container.</param>
        /// <param name="switches">The flags of the new object.</param>
        /// <param name="parent">The owner of the new object in the composition hierarchy.</param>
        /// <returns>The new instance.</returns>
        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent)
        {
            return new NamedDomainModule(root, container, id, name, index, switches, parent);
        }

        /// <summary>
        /// Factory method to create a copy of the original object.
        /// </summary>
        /// <param name="original">The original object to get the states from.</param>
        /// <param name="parent">The composite that is to own the created instance.</param>
        /// <param name="args">Arguments to controll the copy operation such as context specific options.</param>
        /// <returns>The new instance.</returns>
        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationObject original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args)
        {
            // A direct cast, so an original of another type throws InvalidCastException.
            return new NamedDomainModule(((NamedDomainModule)(original)), parent, args);
        }

        /// <summary>
        /// Factory method to create a new instance.
        /// </summary>
        /// <param name="root">The corresponding object store.</param>
        /// <param name="name">The name of the new object to be created, unique within the container.</param>
        /// <param name="args">The arguments to specify all requirements for creation.</param>
        /// <returns>The new instance.</returns>
        public override Syritia.Internal.ObjectStore.Model.AutomationObject Create(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args)
        {
            return new NamedDomainModule(root, name, args);
        }

        /// <summary>
        /// Override to support serialization via .NET serilaization pattern.
        /// </summary>
        /// <param name="info">The SerializationInfo object.</param>
        /// <param name="context">The StreamingContext object.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Key and type must match the deserialization constructor.
            info.AddValue("_Version", this._Version, typeof(System.Version));
        }

        protected override void OnReading(Syritia.Internal.ObjectStore.Data.IFieldReader reader)
        {
            // The base fields are read first, in the same order OnWriting writes them.
            base.OnReading(reader);
            // Reads the same "_Version" key that OnWriting writes.
            this._Version = reader.ReadValue<System.Version>("_Version");
        }

        protected override void OnWriting(Syritia.Internal.ObjectStore.Data.IFieldWriter writer)
        {
            base.OnWriting(writer);
            // Written after the base fields, mirroring OnReading.
            writer.Write("_Version", this._Version);
        }
    }
}
