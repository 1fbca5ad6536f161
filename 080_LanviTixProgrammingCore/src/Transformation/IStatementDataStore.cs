using System;
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Transformation;

/// <summary>
/// Interface that describes the behavior of a data store for statements.
/// </summary>
public interface IStatementDataStore
{
    /// <summary>
    /// Gets the id of this <see cref="IStatementDataStore"/>.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Gets a value indicating whether a value with the given name exists.
    /// </summary>
    bool Contains(string name);

    /// <summary>
    /// Gets a value indicating whether a value with the given name and type exists.
    /// </summary>
    bool Contains<T>(string name);

    /// <summary>
    /// Gets the names of all available data store values.
    /// </summary>
    IEnumerable<string> GetNames();

    /// <summary>
    /// Gets the names of all available data store values that have the given <paramref name="filter"/>.
    /// </summary>
    IEnumerable<string> GetNames(Predicate<DataStoreValue> filter);

    /// <summary>
    /// Gets the value with the given name.
    /// </summary>
    T GetValue<T>(string name);

    /// <summary>
    /// Gets the value with the given name. When no value exists, the given default value is created and set.
    /// </summary>
    object GetValue(string name, Type type, Func<object> defaultValue);

    /// <summary>
    /// Gets the value with the given name.
    /// </summary>
    object GetValue(string name, Type type);

    /// <summary>
    /// Gets the value with the given name. When no value exists, the given default value is created and set.
    /// </summary>
    T GetValue<T>(string name, Func<T> defaultValue);

    /// <summary>
    /// Gets the value with the given name. When no value exists, the given default value is created and set.
    /// </summary>
    T GetValue<T>(string name, Func<DataStoreValue, T> valueConverter, Func<T> defaultValue);

    /// <summary>
    /// Gets all values with the given name.
    /// </summary>
    IEnumerable<T> GetValues<T>(string name);

    /// <summary>
    /// Gets all values with the given name. When no value exists, the given default value is created and set.
    /// </summary>
    IEnumerable<T> GetValues<T>(string name, Func<IEnumerable<T>> defaultValues);

    /// <summary>
    /// Sets the value with the given name.
    /// </summary>
    void SetValue<T>(string name, T value);

    /// <summary>
    /// Sets the value with the given name.
    /// </summary>
    void SetValue<T>(string name, T value, Func<T, DataStoreValue> valueConverter);

    /// <summary>
    /// Sets all values with the given name.
    /// </summary>
    void SetValues<T>(string name, IEnumerable<T> values);

    /// <summary>
    /// Removes the value with the given name.
    /// </summary>
    void Remove(string name);

    /// <summary>
    /// Removes all values.
    /// </summary>
    void Clear();
}
