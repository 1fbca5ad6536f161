/*
 * A placeholder domain object with no parent, no interface type and no behaviour. Its display name
 * is the searchable-list "no items found" resource text, and every ToString overload returns the
 * same fixed marker string.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Diff.Properties;
using System;
using System.Globalization;

namespace BelneVel.Diff.DataContracts
{
    internal class NoItemsIDomainObject : IDomainObject
    {
        #region IDomainObject
        public event EventHandler<ObjectChangedEventArgs> ObjectChanged;

        public event EventHandler<ObjectChangedEventArgs> ObjectChanging;

        public string DisplayName => Resources.SearchableListNoItemsFound;

        public Type InterfaceType { get; private set; }

        public string Name { get; set; }

        public IDomainObject Parent { get; private set; }

        /// <summary>
        /// Remove does nothing, and this class never raises the ObjectChanged or ObjectChanging
        /// events.
        /// </summary>
        public void Remove()
        {
        }

        public string ToString(CultureInfo culture)
        {
            return "NoItemsIDomainObject";
        }

        public string ToString(bool fullName)
        {
            return "NoItemsIDomainObject";
        }

        public string ToString(bool fullName, CultureInfo culture)
        {
            return "NoItemsIDomainObject";
        }

        #endregion
    }
}
