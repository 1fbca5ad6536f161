namespace BelneVel.Atoms {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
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
    /// Serializable. This class adds no serialized fields; the serialization constructor defers
    /// entirely to the base.
    /// </summary>
    [SerializableAttribute()]
    public class NamedDomainObject : Syritia.Internal.ObjectStore.DomainObjects.DomainObject, INamedDomainObject
    {
        
        /// <summary>
        /// Cached text of the project path hash code, set only by GetObjectIdentifer and cleared
        /// nowhere in this class.
        /// </summary>
        private string objectIdentifier;

        /// <summary>
        /// The localized description in the current UI culture.
        /// </summary>
        public virtual string Description
        {
            get
            {
                    // No default-culture fallback, so a missing language gives whatever the
                    // description attribute returns for it.
                    return this.GetDescription(CultureInfo.CurrentUICulture);
            }
            set
            {
                    // SetDescription decides whether Description change is raised.
                    this.SetDescription(CultureInfo.CurrentUICulture, value);
            }
        }
        /// <summary>
        /// Normalizes the specified path by replacing any slashes and backslashes with the platform's directory
        /// separator, then trimming it.
        /// </summary>
        /// <param name="path">The path that should be normalized.</param>
        /// <returns>The normalized path.</returns>
        public static string NormalizePath(string path)
        {
            // Both slash kinds become the platform separator. Example on Windows: "/a/b\\c/"
            // becomes "\\a\\b\\c\\" before trimming. A null path throws at the first Replace.
            path = path.Replace('/', System.IO.Path.DirectorySeparatorChar);
            path = path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            // Trim removes every leading and trailing separator, so "\\a\\b\\c\\" becomes
            // "a\\b\\c" and a path of only separators becomes "".
            return path.Trim(System.IO.Path.DirectorySeparatorChar);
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
            // Buffered so the connections are enumerated once before de-duplication.
            List<TO> result = new List<TO>();
            foreach (TC conn in this.GetConnections<TC>(id))
            {
                // If this object is the source, the sink is the opposite; otherwise the source is
                // taken.
                if ((conn.Source == this) && (conn.Sink is TO))
                    result.Add((TO)conn.Sink);
                else if ((conn.Source != this) && (conn.Source is TO))
                    result.Add((TO)conn.Source);
            }
            // One entry per object even when several connections link the same pair.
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
                // Only far-end sinks of type TO are kept; self-links are skipped.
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
                // Only far-end sources of type TO are kept; self-links are skipped.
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
            // A null id matches all connections; otherwise an exact, case-sensitive match is
            // required. The filter is evaluated lazily.
            return this.GetConsumers<T>().Where(c => id == null || c.ConnectionId == id);
        }

	    /// <summary>
	    /// Gets all customers that are domain objects. Customers which are no IDomainObjects, such as drawing
	    /// blocks, are not part of the result.
	    /// </summary>
	    [Syritia.ObjectStore.DomainObjects.KeepImplementationAttribute()]
        public virtual IList<IDomainObject> GetCustomers()
        {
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
            // A null type selects the untyped customer query.
            var customers = type == null ? ((IObject)this).GetCustomers() : ((IObject)this).GetCustomers(type);
            // Sized to the total customer count, the upper bound after filtering.
            var holder = new List<IDomainObject>(customers.Count);
            // Non-domain customers are skipped instead of cast.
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
            // Fallback to the default culture is off.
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
                // Computed once per instance. Invariant formatting keeps the identifier text the
                // same under every thread culture.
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
            // Three-letter names make en-GB and en-US count as the same language, "eng". A change
            // in another language raises nothing, because Description would not show it.
            if (culture.ThreeLetterISOLanguageName == CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName)
                OnPropertyChanged("Description");
        }

        /// <summary>
        /// Creates a new domain object of type T with the specified name. An unnamed creation is repeated as
        /// long as it fails with an <see cref="ArgumentException"/>; a named creation rethrows it.
        /// </summary>
        /// <param name="name">Name of the new object.</param>
        /// <returns>the new object.</returns>
        protected T CreateDomainObject<T>(string name) where T : class
        {
            int numTry = 0;
            while (true)
            {
                try
                {
                    // A null or empty name uses the unnamed overload, leaving naming to the domain
                    // object manager. The "as" cast yields null if the created object is not a T.
                    if (string.IsNullOrEmpty(name))
                        return this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(T)) as T;
                    else
                        return this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(T), name) as T;
                }
                catch (ArgumentException)
                {
                    if (!string.IsNullOrEmpty(name))
                        throw;
                    numTry++;
                    continue;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of type NamedDomainObject.
        /// </summary>
        public NamedDomainObject()
        {
        }

        /// <summary>
        /// Initializes a new instance of type NamedDomainObject.
        /// </summary>
        /// <param name="root">The corresponding object store.</param>
        /// <param name="container">The container where the new instance is stored.</param>
        /// <param name="id">The identifier for the new instance.</param>
        /// <param name="name">The name of the new object to be created, unique within the container.</param>
        /// <param name="index">The unique index within the container.</param>
        /// <param name="switches">The flags of the new object.</param>
        /// <param name="parent">The owner of the new object in the composition hierarchy.</param>
        public NamedDomainObject(Syritia.Internal.ObjectStore.Model.AutomationRoot root, Syritia.Internal.ObjectStore.Model.AutomationComposite container, int id, string name, int index, short switches, Syritia.Internal.ObjectStore.Model.AutomationComposite parent) : 
                base(root, container, id, name, index, switches, parent)
        {
        }

        /// <summary>
        /// Initializes a new instance of type NamedDomainObject.
        /// </summary>
        /// <param name="root">The corresponding object store.</param>
        /// <param name="name">The name of the new object to be created, unique within the container.</param>
        /// <param name="args">The arguments to specify all requirements for creation.</param>
        public NamedDomainObject(Syritia.Internal.ObjectStore.Model.AutomationRoot root, string name, Syritia.Internal.ObjectStore.Model.InitializeArgs args) : 
                base(root, name, args)
        {
            // Only this creation path sets up PropertiesRoot, with one IPropertiesNode.
            this.InitializeComposition("PropertiesRoot", typeof(IPropertiesNode), 1);
        }
        
        /// <summary>
        /// Initializes a new instance of this object as a copy of the stated object.
        /// </summary>
        /// <param name="original">The original object to be copied.</param>
        /// <param name="parent">The composite that is to own the created instance.</param>
        /// <param name="args">Arguments to controll the copy operation such as context specific options.</param>
        public NamedDomainObject(NamedDomainObject original, Syritia.Internal.ObjectStore.Model.AutomationComposite parent, Syritia.Internal.ObjectStore.Model.CopyArguments args) : 
                base(original, parent, args)
        {
            // Applied after the base copy has run.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of this object as a copy of the stated object.
        /// </summary>
        /// <param name="original">The original object to be copied.</param>
        public NamedDomainObject(NamedDomainObject original) : 
                base(original)
        {
            // Clone reaches this constructor.
            this.SetState(original);
        }

        /// <summary>
        /// Initializes a new instance of this deserialized from the passed SerializationInfo and
        /// StreamingContext data.
        /// </summary>
        /// <param name="info">The SerializationInfo object.</param>
        /// <param name="context">The StreamingContext object.</param>
        public NamedDomainObject(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                base(info, context)
        {
        }
        
        /// <summary>
        /// List of AccessRights assigned to this schematics.
        /// </summary>
        [System.ComponentModel.EditorAttribute(typeof(CompositionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public virtual Syritia.ObjectStore.DomainObjects.IDomainObjectList<IAccessRight> AccessRights
        {
            // Every get builds a new wrapper over the "AccessRights" composition; compare
            // contents, not references.
            get
            {
                return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<IAccessRight>(this, "AccessRights");
            }
        }
        
        public virtual Syritia.ObjectStore.DomainObjects.IDomainObjectList<ILanguageText> Descriptions
        {
            get
            {
                // A new wrapper over "Descriptions" is built on every get.
                return new Syritia.Internal.ObjectStore.DomainObjects.CompositionList<ILanguageText>(this, "Descriptions");
            }
        }
        
        [Syritia.ObjectStore.DefaultNameAttribute()]
        public virtual string DisplayName
        {
            get
            {
                // Stored as the base virtual property "DisplayName", with no field in this class.
                return base.GetVirtualProperty<string>("DisplayName");
            }
            set
            {
                base.SetVirtualProperty<string>("DisplayName", value);
            }
        }
        
        public virtual IPropertiesNode PropertiesRoot
        {
            get
            {
                // Resolved by name from the composition set up in the initializing constructor.
                return base.GetComposition<IPropertiesNode>("PropertiesRoot");
            }
        }

        public override Type InterfaceType
        {
            get
            {
                // The store exposes this object as INamedDomainObject.
                return typeof(INamedDomainObject);
            }
        }
        
        /// <summary>
        /// Returns a clone (shallow copy) of this object.
        /// </summary>
        /// <returns>The new clone object.</returns>
        public override AutomationObject Clone()
        {
            // Shallow clone; this class adds no state of its own to copy.
            return new NamedDomainObject(this);
        }

        /// <summary>
        /// Sets the states of this object to those of the original.
        /// </summary>
        /// <param name="original">The original object to get state from.</param>
        protected override void SetState(AutomationObject original)
        {
            // The base state is applied before the type-specific state.
            base.SetState(original);
            this.SetState(original as NamedDomainObject);
        }

        /// <summary>
        /// Empty because this class holds no persisted fields; add copying here if any are
        /// introduced.
        /// </summary>
        private void SetState(NamedDomainObject original)
        {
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
            return new NamedDomainObject(root, container, id, name, index, switches, parent);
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
            // A direct cast throws InvalidCastException for an original of another type.
            return new NamedDomainObject(((NamedDomainObject)(original)), parent, args);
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
            return new NamedDomainObject(root, name, args);
        }
    }
}
