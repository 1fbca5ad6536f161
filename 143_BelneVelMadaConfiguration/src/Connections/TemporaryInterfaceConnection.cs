/*
 * Supplies an in-memory IInterfaceConnection whose connection data are plain settable properties
 * not tied to an object store: name, display name, source, sink, channel indexes, id, and the
 * enabled and user-defined flags. Members that would need store backing either return null
 * (parent, access rights, descriptions, properties root) or throw NotSupportedException (removal,
 * customer lookups, description access, connection queries, object identifier). The three change
 * events are declared but never raised by this class.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    /// Callers fill the properties directly; nothing here checks that source and sink are set or
    /// that the channel indexes are in range.
    /// </summary>
    public class TemporaryInterfaceConnection : IInterfaceConnection
    {
        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler<ObjectChangedEventArgs> ObjectChanging;

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        #region Implementation of IDomainObjectConnection

        public IDomainObject Parent
        {
            get { return null; }
        }

        public string Name { get; set; }

        /// <summary>
        /// Reports the interface type rather than this concrete class, so code that inspects
        /// InterfaceType sees an ordinary interface connection.
        /// </summary>
        public Type InterfaceType
        {
            get { return typeof(IInterfaceConnection); }
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must check for null before
        /// enumerating.
        /// </summary>
        public IDomainObjectList<IAccessRight> AccessRights
        {
            get { return null; }
        }

        public string Description { get; set; }

        public IDomainObjectList<ILanguageText> Descriptions
        {
            get { return null; }
        }

        public string DisplayName { get; set; }

        public IPropertiesNode PropertiesRoot
        {
            get { return null; }
        }

        public INamedDomainObject Sink { get; set; }

        public INamedDomainObject Source { get; set; }

        #endregion

        #region Implementation of IInterfaceConnection

        public string ConnectionId { get; set; }

        /// <summary>
        /// Both channel indexes default to 0 and are not checked against the source or the sink.
        /// </summary>
        public int SourceChannelIndex { get; set; }

        public int SinkChannelIndex { get; set; }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Defaults to false; TemporaryConnection.ToString reads this flag to label a connection as
        /// user-defined or default.
        /// </summary>
        public bool IsUserDefined { get; set; }

        #endregion

        #region Implementation of IDomainObject

        public void Remove()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Every ToString overload ignores its culture and full-name arguments and returns the
        /// default ToString. This class does not override that, so the result is the type name.
        /// </summary>
        public string ToString(CultureInfo culture)
        {
            return ToString();
        }

        public string ToString(bool fullName)
        {
            return ToString();
        }

        public string ToString(bool fullName, CultureInfo culture)
        {
            return ToString();
        }

        /// <summary>
        /// Lookups that would need the object store throw instead of returning empty results, so
        /// this object must not be treated as a stored one.
        /// </summary>
        public IList<IDomainObject> GetCustomers()
        {
            throw new NotSupportedException();
        }

        public IList<IDomainObject> GetCustomers(Type type)
        {
            throw new NotSupportedException();
        }

        public string GetDescription(CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public string GetDescription(CultureInfo culture, bool fallBackToDefaultCulture)
        {
            throw new NotSupportedException();
        }

        public void SetDescription(CultureInfo culture, string localizedVal)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Connection queries are unsupported whatever optional id is passed.
        /// </summary>
        public IEnumerable<T> GetConnections<T>(string id = null) where T : IDomainObjectConnection
        {
            throw new NotSupportedException();
        }

        public IEnumerable<TO> GetConnectionSources<TO, TC>(string id = null) where TO : INamedDomainObject where TC : IDomainObjectConnection
        {
            throw new NotSupportedException();
        }

        public IEnumerable<TO> GetConnectionSinks<TO, TC>(string id = null) where TO : INamedDomainObject where TC : IDomainObjectConnection
        {
            throw new NotSupportedException();
        }

        public IEnumerable<TO> GetConnectionOpposites<TO, TC>(string id = null) where TO : INamedDomainObject where TC : IDomainObjectConnection
        {
            throw new NotSupportedException();
        }

        public string GetObjectIdentifer()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
