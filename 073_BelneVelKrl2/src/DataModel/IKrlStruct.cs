/*
 * Common contract of the KRL struct interfaces: components are reached by name through the indexer
 * or GetValue, enumerated as name/value pairs, filled from an aggregate or another struct, cloned,
 * and written as KRL text by Format.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel.DataTypes;

namespace BelneVel.Krl2.DataModel
{
    public interface IKrlStruct : IEnumerable<KeyValuePair<string, object>>, ICloneable
    {
        object this[string name] { get; set; }

        bool DefinesComponent(string componentName);
        T GetValue<T>(string componentName);
        T GetValue<T>(string componentName, Func<T> defaultValue);
        
        bool HasInitializedComponent(string componentName);

        void InitializeFrom(IKrlAggregate aggregate);

        void InitializeFrom(IKrlStruct otherStruct);

        bool IsComponentInitialized(string componentName);

        string Format(bool includeTypeName);
    }
}
