using System.Collections;
using System.Collections.Generic;

namespace BelneVel.RoboTeam.DataAccess
{
    /// <summary>
    ///     this is just a simple implementation of ICloneable for list because this is needed for serializing
    /// </summary>
    /// <typeparam name="T">type of list</typeparam>
    [System.Serializable]
    internal class SimpleCloneableList<T> : List<T>, System.ICloneable
    {
        public SimpleCloneableList() { }

        public SimpleCloneableList(IEnumerable<T> source) : base(source) { }

        /// <summary>
        /// The clone is shallow. It is a new list holding the same element references.
        /// </summary>
        public object Clone()
        {
            return new SimpleCloneableList<T>(this);
        }
    }
}
