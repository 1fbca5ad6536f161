/*
 * Two enumerable list contracts. Both count, index by position or by name, add items with or
 * without a name, remove and clear, and expose their backing list node. Only IPropertiesNodeList
 * adds EnsureNode.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using System.Collections;
    using System.Collections.Generic;

    using BelneVel.Atoms;

    public interface IPropertiesList<T> : IEnumerable<T>
    {
        int Count { get; }

        T this[int index] { get; }

        T this[string propertyName] { get; }

        T AddNew(); 
        
        T AddNew(string name);

        void Remove(T item);

        void Clear();

        IPropertiesNode GetListNode();

    }

    public interface IPropertiesNodeList<T> : IEnumerable<T>
    {
        int Count { get; }

        T this[int index] { get; }

        T this[string nodeName] { get; }

        IPropertiesNode GetListNode();
        T AddNew(); 
        
        T AddNew(string name);

        void Remove(T item);

        void Clear();

        void EnsureNode();
    }
}
