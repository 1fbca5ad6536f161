using System;
using System.Collections;
using BelneVel.KrcFileLib.Implementation;

namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Contains the user attributes of a KRL module or function.
    /// </summary>
    public class KRLUserAttributeCollection : IEnumerable
    {
        private string fileName;
        /// <summary>
        /// Loaded lazily from the controller on first access and kept afterwards, so later changes
        /// made elsewhere are not seen.
        /// </summary>
        private Hashtable parameters;

        internal KRLUserAttributeCollection(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Gets the number of user attributes of the module.
        /// </summary>
        /// <value>The number of user attributes of the module.</value>
        public virtual int Count
        {
            get
            {
                InitHashtable();
                return parameters.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to this KRCUserAttributeCollection instance is synchronized and thread-safe.
        /// </summary>
        /// <value><c>true</c> if this KRCUserAttributeCollection instance is synchronized; otherwise, <c>false</c>.</value>
        public virtual bool IsSynchronized
        {
            get
            {
                InitHashtable();
                return parameters.IsSynchronized;
            }
        }

        /// <summary>
        /// Gets a <see cref="T:System.Collections.ICollection"/> containing the names of the user attributes.
        /// </summary>
        /// <value>The names.</value>
        public virtual ICollection Names
        {
            get
            {
                InitHashtable();
                return parameters.Keys;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to this KRCUserAttributeCollection instance.
        /// </summary>
        /// <value>The sync root.</value>
        public virtual object SyncRoot
        {
            get
            {
                InitHashtable();
                return parameters.SyncRoot;
            }
        }

        /// <summary>
        /// Gets a <see cref="T:System.Collections.ICollection"/> containing the values in this KRCUserAttributeCollection instance.
        /// </summary>
        /// <value>The values.</value>
        public virtual ICollection Values
        {
            get
            {
                InitHashtable();
                return parameters.Values;
            }
        }

        /// <summary>
        /// Gets or sets the value of the user attribute specified in <i>name</i>
        /// </summary>
        public virtual string this[string name]
        {
            get
            {
                InitHashtable();
                // A name that is not present returns null rather than throwing.
                return (string)parameters[name];
            }
            set
            {
                InitHashtable();
                // The local cache is updated before the controller, so if SetUserAttribute throws,
                // the cache already holds the new value.
                parameters[name] = value;
                KRCSyncModuleCommands.SetUserAttribute(fileName, name, value);
            }
        }

        /// <summary>
        /// Adds the specified name and value to the user attribute collection.
        /// </summary>
        /// <param name="name">The name of the attribute to add.</param>
        /// <param name="value">The value of the attribute to add, or a null reference to specify an empty string.</param>
        public virtual void Add(string name, string value)
        {
            InitHashtable();
            // Hashtable.Add throws on a duplicate name before anything is sent to the controller;
            // setting through the indexer overwrites instead.
            parameters.Add(name, value);
            KRCSyncModuleCommands.SetUserAttribute(fileName, name, value);
        }

        /// <summary>
        /// Determines if there is an user attribute in the collection with the a name defined in <i>name</i>
        /// </summary>
        /// <param name="name">The name of an attribute defined for the module or function.</param>
        /// <returns><c>true</c> if an attribute with this name exists; otherwise, <c>false</c>.</returns>
        public virtual bool ContainsName(string name)
        {
            InitHashtable();
            return parameters.ContainsKey(name);
        }

        /// <summary>
        /// Checks if the attributes contains the given value.
        /// </summary>
        /// <param name="value">The value of an attribute defined for the module or function.</param>
        public virtual bool ContainsValue(string value)
        {
            InitHashtable();
            return parameters.ContainsValue(value);
        }

        /// <summary>
        /// Copies all the elements of the current one-dimensional array to the specified one-dimensional array starting at the specified destination array index.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the elements copied from <i>KRLUserAttributeCollection</i>. The array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <i>array</i> at which copying begins.</param>
        public virtual void CopyTo(Array array, int index)
        {
            InitHashtable();
            parameters.CopyTo(array, index);
        }

        /// <summary>
        /// Returns a <see cref="T:System.Collections.IEnumerator"/> which provides access to the contents of this <see cref="KRLUserAttributeCollection"/> instance.
        /// </summary>
        /// <returns>an <see cref="T:System.Collections.IEnumerator"/> interface that can iterate over the <i>names</i> and <i>values</i> in the user attribute collection.</returns>
        /// <remarks>The enumerator is positioned before the first element in this collection.</remarks>
        public virtual IEnumerator GetEnumerator()
        {
            InitHashtable();
            return this.parameters.GetEnumerator();
        }


        private void InitHashtable()
        {
            if (parameters == null)
            {
                parameters = KRCSyncModuleCommands.UserAttributesList(this.fileName);
            }
        }

    }
}
