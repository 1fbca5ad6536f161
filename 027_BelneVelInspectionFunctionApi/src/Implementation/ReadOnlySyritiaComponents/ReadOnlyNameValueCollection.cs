/*
 * Builds a NameValueCollection that is filled once from another collection in its constructor and
 * then refuses changes. The overridden Add, Set, Remove and Clear throw NotSupportedException, and
 * so do the hiding indexer setter and Add(NameValueCollection). The constructor copies every name
 * with each of its values through base.Add, since this type's own Add throws.
 */
using System;
using System.Collections.Specialized;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents
{
    /// <summary>
    /// Read only Implementation of NameValueCollection.
    /// </summary>
    public class ReadOnlyNameValueCollection : NameValueCollection
    {
        #region ctor

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="nameValueCollection">The original NameValueCollection to copy from.</param>
        public ReadOnlyNameValueCollection([NotNull]NameValueCollection nameValueCollection)
        {
            // The null check is made here as well as in TransferValues, so a null argument fails
            // at once with ArgumentNullException instead of producing an empty collection.
            if (nameValueCollection == null)
            {
                throw new ArgumentNullException("nameValueCollection");
            }

            TransferValues(nameValueCollection);
        }

        #endregion


        /// <summary>
        /// Declared new, not override, so the throwing setter applies only when the object is used
        /// through this type; through a NameValueCollection reference the base indexer runs.
        /// </summary>
        public new string this[string name]
        {
            get { return base[name]; }
            set { throw new NotSupportedException("Execution of setting name is not allowed on readonly NameValueCollection."); }
        }

        /// <summary>
        /// Hides the base Add(NameValueCollection) in the same way, so the throw happens only when
        /// the call is made through this type.
        /// </summary>
        public void Add(NameValueCollection c)
        {
            throw new NotSupportedException("Execution of method Add is not allowed on readonly NameValueCollection.");
        }

        public override void Add(string name, string value)
        {
            throw new NotSupportedException("Execution of method Add is not allowed on readonly NameValueCollection.");
        }

        public override void Clear()
        {
            throw new NotSupportedException("Execution of method Clear is not allowed on readonly NameValueCollection.");
        }

        public override void Remove(string name)
        {
            throw new NotSupportedException("Execution of method Remove is not allowed on readonly NameValueCollection.");
        }

        public override void Set(string name, string value)
        {
            throw new NotSupportedException("Execution of method Set is not allowed on readonly NameValueCollection.");
        }

        protected void InvalidateCachedArrays()
        {
            throw new NotSupportedException("Execution of method InvalidateCachedArrays is not allowed on readonly NameValueCollection.");
        }

        private void TransferValues(NameValueCollection originalNameValueCollection)
        {
            // An empty source leaves this collection empty, and no temporary copy is made.
            if (originalNameValueCollection == null || originalNameValueCollection.Count == 0)
            {
                return;
            }

            // use temporary nameValueCollection as reference to original NameValueCollection could become null so we may not enumerate the collection
            var localNameValueCollection = new NameValueCollection(originalNameValueCollection);

            var names = localNameValueCollection.Keys;

            foreach (string name in names)
            {
                // GetValues gives null for a name that holds no non-null value, so such a name is
                // not copied at all.
                var values = localNameValueCollection.GetValues(name);
                if (values != null)
                {
                    foreach (var value in values)
                    {
                        // base.Add must be used because the overridden Add throws. Add appends
                        // values, so a name with values "1" and "2" ends up holding both, and Get
                        // returns "1,2".
                        base.Add(name, value);
                    }
                }
            }
        }
    }
}
