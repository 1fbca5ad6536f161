/*
 * Keeps the children of one base id in memory and reloads them only when a requested child belongs
 * to a different base. GetData maps the child id to its base, replaces the cached dictionary when
 * the base changes, and then looks the child up in it.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    public class PartialLoader<T>
    {
        readonly Func<string, string> getBaseIdForChild;
        readonly Func<string, Dictionary<string, T>> getChildrenData;
        readonly Action<IEnumerable<T>> disposeChilds;
        string rBase;
        Dictionary<string, T> childs;

        public PartialLoader(Func<string, string> getBaseIdForChild, Func<string, Dictionary<string, T>> getChildrenData, Action<IEnumerable<T>> disposeChilds = null)
        {
            this.getBaseIdForChild = getBaseIdForChild;
            this.getChildrenData = getChildrenData;
            this.disposeChilds = disposeChilds;
        }
        /// <summary>
        /// Calls for ids A1 and A2 that both map to base A load A's children once; a following id
        /// with base B first passes A's values to disposeChilds, when given, then loads B. An
        /// unknown id returns default(T).
        /// </summary>
        public T GetData(string childID)
        {
            var newRBase = getBaseIdForChild(childID);
            if (!string.Equals(newRBase, rBase))
            {
                rBase = newRBase;
                if (disposeChilds != null && childs != null)
                {
                    disposeChilds(childs.Values);
                    childs = null;
                }
                childs = getChildrenData(rBase);
            }
            if (childs != null)
            {
                T retVal;
                childs.TryGetValue(childID, out retVal);
                return retVal;
            }
            return default(T);
        }

        /// <summary>
        /// Returns the keys of the set loaded by the latest GetData call.
        /// </summary>
        public IEnumerable<string> ChildIds
        {
            get { return childs.Keys; }
        }
    }
}
