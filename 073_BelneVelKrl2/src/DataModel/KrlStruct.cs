/*
 * Holds a KRL structure value as a case-insensitive map from component name to a private Component
 * wrapper, built from parsed aggregate text or filled by name. Parsing goes from a string through
 * Statements.FromString to an IKrlAggregate, whose components InitializeFrom writes through the
 * indexer, turning nested aggregates into nested KrlStruct instances. Dotted paths such as "A.B"
 * are resolved by GetValue and SetValue one segment at a time, recursing into inner structs.
 * Freeze freezes freezable values and stops new names being added, while existing components stay
 * writable; freezeLock makes the frozen check and the add one step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.DataModel
{
  using Statements = BelneVel.Krl2.Statements;

  /// <summary>
  /// Represents a KRL structure
  /// </summary>
  [DebuggerDisplay("{TypeName}: {Format(true)}")]
  public class KrlStruct : IKrlStruct, IEnumerable<KeyValuePair<string, object>>, ICloneable, IFreezable, IHaveKrlType
  {
    /// <summary>
    /// Gets the type name defined in KRL
    /// </summary>
    public string TypeName { get; set; }

    /// <summary>
    /// Keys compare with OrdinalIgnoreCase, so "X" and "x" name the same component, and
    /// Dictionary.Add throws on a duplicate name in either case.
    /// </summary>
    readonly IDictionary<string, Component> components = new Dictionary<string, Component>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Set only by Freeze; once true, Add throws and the indexer setter throws for names not yet
    /// defined.
    /// </summary>
    public bool IsFrozen
    {
      get; private set;
    }

    readonly object freezeLock = new object();

    public KrlStruct(string typeName)
    {
      TypeName = typeName ?? "UNKNOWN";
    }

    public KrlStruct()
      : this(null)
    {
    }


    /// <summary>
    /// Freezes each component, which freezes its value if that value is IFreezable, then sets
    /// IsFrozen, all under the lock Add takes, so no component can be added between the two steps.
    /// </summary>
    public void Freeze()
    {
      lock (freezeLock)
      {
        foreach (var component in components.Values)
          component.Freeze();

        IsFrozen = true;
      }
    }

    IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
    {
      foreach (var component in components)
        yield return new KeyValuePair<string, object>(component.Key, component.Value.Value);
    }

    /// <summary>
    /// The non-generic enumeration returns the dictionary's own enumerator, whose items are
    /// KeyValuePair&lt;string, Component&gt; rather than the name/value pairs of the typed version.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return components.GetEnumerator();
    }

    public bool DefinesComponent(string componentName)
    {
      return components.ContainsKey(componentName);
    }

    /// <summary>
    /// False both for an unknown name and for a defined component whose value is still null.
    /// </summary>
    public bool IsComponentInitialized(string componentName)
    {
      Component component;
      if (!components.TryGetValue(componentName, out component))
        return false;

      return component.Value != null;
    }

    /// <summary>
    /// Each component renders through Component.Format, and nested structs repeat the
    /// includeTypeName choice; with the type name the text starts "{TYPE: " with no space after the
    /// brace, without it the text starts "{ ".
    /// </summary>
    public string Format(bool includeTypeName)
    {
      IEnumerable<string> GetComponents()
      {
        foreach(var c in components.Values)
          yield return c.Format(includeTypeName);
      }

      if (includeTypeName)
        return "{" + TypeName + ": " + string.Join(", ", GetComponents()) + " }";

      return "{ " + string.Join(", ", GetComponents()) + " }";
    }

    /// <summary>
    /// Builds a struct with the same TypeName and adds every component under its key, cloning
    /// values that implement ICloneable so nested structs are copied deeply while other values are
    /// shared; the clone starts unfrozen whatever the state of this struct.
    /// </summary>
    public object Clone()
    {
      var clone = new KrlStruct(TypeName);

      foreach (var component in components)
      {
        var content = component.Value.Value;
        if (content is ICloneable cloneable)
          content = cloneable.Clone();
        clone.Add(component.Key, content);
      }

      return clone;
    }

    #region Indexer

    /// <summary>
    /// Reading goes through GetValue with a one-segment path and no default, so an unknown or null
    /// component throws InvalidOperationException.
    /// </summary>
    public object this[string name]
    {
      get
      {
        return GetValue<object>(new[] { name });
      }
      set
      {
        // An existing component is overwritten even after Freeze; only new names are blocked.
        if (components.TryGetValue(name, out Component c))
        {
          c.Value = value;
          return;
        }

        // New names are added under the lock so a concurrent Freeze cannot come between the
        // IsFrozen check and Add.
        lock (freezeLock)
        {
          if (IsFrozen)
            throw new ComponentNotDefinedException(name);
          Add(name, value);
        }
      }
    }

    #endregion

    public bool HasInitializedComponent(string componentName)
    {
      return IsComponentInitialized(componentName);
    }

    /// <summary>
    /// Goes through text: the other struct is formatted by ToString, without type name, and
    /// reparsed as an aggregate.
    /// </summary>
    public void InitializeFrom(IKrlStruct otherStruct)
    {
      InitializeFrom(otherStruct.ToString());
    }

    public void InitializeFrom([NotNull] IKrlAggregate aggregate)
    {
      if (aggregate == null)
        throw new ArgumentNullException(nameof(aggregate));

      // Each component is written through the indexer, so names already defined are overwritten
      // and new names are added, which throws on a frozen struct.
      foreach (var component in aggregate.Components)
      {
        // A nested aggregate becomes a nested KrlStruct whose type name comes from
        // ComputeTypeName.
        if (component.Constant is ConstantAggregate innerAggregate)
        {
          this[component.Name] = FromAggregate(innerAggregate.Value);
          continue;
        }

        if (IsStringValue(component))
        {
          this[component.Name] = component.Constant.GetValue().ToString();
          continue;
        }

        this[component.Name] = component.Constant.GetValue();
      }
    }

    /// <summary>
    /// Treats a char constant as string text only when the component id ends in an empty index, as
    /// in NAME[] "abc"; a char on an id without indices, or whose last index is filled, is stored
    /// as the constant's own value.
    /// </summary>
    private static bool IsStringValue(IKrlAggregateComponent component)
    {
      if (!(component.Constant is ConstantChar constant))
        return false;

      if (!component.Id.HasIndices())
        return false;

      var indices = component.Id.Indices;
      return indices[indices.Count - 1] == null;
    }

    /// <summary>
    /// The whole text is parsed before any component is written.
    /// </summary>
    public void InitializeFrom(string aggregate)
    {
      var a = Statements.FromString<IKrlAggregate>(aggregate);
      InitializeFrom(a);
    }

    #region Get componentValue

    /// <summary>
    /// Gets a component's value based on the serialized '.'-separated <paramref name="componentName"/>
    /// </summary>
    /// <typeparam name="T">type of component to return</typeparam>
    /// <param name="defaultValue">the default value to return if the component was not initialized.</param>
    public T GetValue<T>(string componentName, Func<T> defaultValue)
    {
      if (componentName == null)
        throw new ArgumentNullException(nameof(componentName));

      // Splitting "A.B.C" gives the segments A, B and C; an empty string gives one empty segment,
      // which then fails the lookup.
      var tokens = componentName.Split(new[] { '.' });
      return GetValue<T>(tokens.ToList(), defaultValue);
    }

    #endregion

    #region Static Constructors

    /// <summary>
    /// The type name is taken from the aggregate or its parent; when neither yields a known type,
    /// ComputeTypeName returns null and the constructor stores "UNKNOWN".
    /// </summary>
    public static KrlStruct FromAggregate(IKrlAggregate aggregate)
    {
      if (aggregate == null)
        throw new ArgumentNullException(nameof(aggregate));

      var s = new KrlStruct(ComputeTypeName(aggregate));
      s.InitializeFrom(aggregate);
      return s;
    }

    public static KrlStruct FromAggregate(IKrlAggregate aggregate, string typeName)
    {
      if (aggregate == null)
        throw new ArgumentNullException(nameof(aggregate));

      var s = new KrlStruct(typeName);
      s.InitializeFrom(aggregate);
      return s;
    }

    public static KrlStruct FromString(string aggregateCode)
    {
      if (aggregateCode == null)
        throw new ArgumentNullException(nameof(aggregateCode));

      return FromAggregate(Statements.FromString<IKrlAggregate>(aggregateCode));
    }

    public static KrlStruct FromString(string aggregateCode, string typeName)
    {
      if (aggregateCode == null)
        throw new ArgumentNullException(nameof(aggregateCode));

      return FromAggregate(Statements.FromString<IKrlAggregate>(aggregateCode), typeName);
    }

    #endregion

    public void Add(string name)
    {
      Add(name, null);
    }

    /// <summary>
    /// Throws InvalidOperationException once frozen, and the dictionary throws ArgumentException
    /// when the name, ignoring case, already exists.
    /// </summary>
    public void Add(string name, object value)
    {
      lock (freezeLock)
      {
        if (IsFrozen)
          throw new InvalidOperationException("Structure is frozen and can not add components any longer.");

        components.Add(name, CreateComponent(name, value));
      }
    }

    public bool ContainsComponent(string componentName)
    {
      return components.ContainsKey(componentName);
    }

    /// <summary>
    /// Gets a specific component's value
    /// </summary>
    /// <typeparam name="T">type of component to return</typeparam>
    public T GetValue<T>(string componentName)
    {
      return GetValue<T>(componentName, null);
    }

    /// <summary>
    /// Gets a specific component's value.
    /// </summary>
    /// <typeparam name="T">expected type</typeparam>
    /// <param name="paths">path to value</param>
    /// <param name="defaultValue">default value if component has no initialized value</param>
    /// <returns>the component's value</returns>
    public T GetValue<T>([NotNull] IList<string> paths, Func<T> defaultValue)
    {
      // paths must hold at least one segment; the rest is copied with Skip(1).ToArray(), so the
      // caller's list is left unchanged.
      if (paths == null)
        throw new ArgumentNullException(nameof(paths));

      var path = paths[0];
      paths = paths.Skip(1).ToArray();

      // With a default supplier, both an undefined and a null component return defaultValue();
      // without one each case throws its own InvalidOperationException.
      if (!components.TryGetValue(path, out Component component))
      {
        if (defaultValue != null)
          return defaultValue();
        throw new InvalidOperationException("The component '" + path + "' is not defined.");
      }

      if (component.Value == null)
      {
        if (defaultValue != null)
          return defaultValue();
        throw new InvalidOperationException("The component '" + path + "' is not initialized.");
      }

      // On the last segment a value already of type T is returned as is, otherwise it goes through
      // ChangeType, so a stored 2.0 asked for as int? comes back as 2.
      if (paths.Count == 0)
      {
        if (component.Value is T v)
          return v;
        return ChangeType<T>(component.Value);
      }

      // Further segments resolve only inside a nested KrlStruct, passing the same default down.
      if (component.Value is KrlStruct innerStructure)
        return innerStructure.GetValue<T>(paths, defaultValue);

      throw new ArgumentException("Can not resolve path '" + string.Join(".", paths) + "' on object of type " + component.GetType().Name);
    }

    public T GetValue<T>(IList<string> paths)
    {
      return GetValue<T>(paths, null);
    }

    /// <summary>
    /// Unlike GetValue, this removes the first segment from the caller's list, so paths must be a
    /// mutable list and is consumed by the call; the last segment is assigned through the indexer,
    /// which adds it if undefined and unfrozen, while every earlier segment must already exist and
    /// hold a KrlStruct.
    /// </summary>
    public void SetValue<T>([NotNull] IList<string> paths, T value)
    {
      if (paths == null)
        throw new ArgumentNullException(nameof(paths));

      var path = paths[0];
      paths.RemoveAt(0);

      if (paths.Count == 0)
      {
        this[path] = value;
        return;
      }

      if (components.TryGetValue(path, out Component component))
      {
        if (component.Value is KrlStruct innerStructure)
        {
          innerStructure.SetValue(paths, value);
          return;
        }
        throw new ArgumentException(string.Format("The object '{0}' is not a struct.", component.GetType()));
      }

      throw new ArgumentException("Can not resolve path '" + string.Join(".", paths) + "' on object of type " + this.GetType().Name);
    }

    /// <summary>
    /// Same walk as the generic overload, but failures throw InvalidOperationException rather than
    /// ArgumentException.
    /// </summary>
    public void SetValue([NotNull] IList<string> paths, object value)
    {
      if (paths == null)
        throw new ArgumentNullException(nameof(paths));

      var path = paths[0];
      paths.RemoveAt(0);

      if (paths.Count == 0)
      {
        this[path] = value;
        return;
      }

      if (components.TryGetValue(path, out Component component))
      {
        if (component.Value is KrlStruct innerStructure)
        {
          innerStructure.SetValue(paths, value);
          return;
        }

        throw new InvalidOperationException(string.Format("The object '{0}' is not a struct.", component.GetType()));
      }

      throw new InvalidOperationException("Can not resolve path '" + string.Join(".", paths) + "' on object of type " + this.GetType().Name);
    }

    public override string ToString()
    {
      return Format(false);
    }

    /// <summary>
    /// Method to create a copy of a struct's component. This method may be overridden to customize cloning behavior.
    /// </summary>
    /// <remarks>The default implementation does the following:
    /// <list type=""><item>if the component is an <see cref="ICloneable"/> it returns a clone of the component, otherwise it returns it as is.</item></list></remarks>
    protected virtual object CloneComponent(object component)
    {
      // Only ICloneable values are copied; any other value is passed through and shared with the
      // clone.
      if (component is ICloneable componentToClone)
        return componentToClone.Clone();
      return component;
    }

    /// <summary>
    /// Method to clone the components from the original struct to the clone.
    /// </summary>
    /// <remarks>The default implementation clones the components by calling <see cref="CloneComponent"/>for each component.</remarks>
    /// <param name="clone">
    /// The clone which must receive the cloned components
    /// </param>
    protected virtual void CloneComponents([NotNull] KrlStruct clone)
    {
      if (clone == null)
        throw new ArgumentNullException(nameof(clone));

      // Writes through the clone's indexer, so names already in the clone are overwritten and
      // missing ones are added unless the clone is frozen.
      foreach (var component in components)
        clone[component.Key] = CloneComponent(component.Value.Value);
    }

    /// <summary>
    /// Uses the aggregate's own type, else the data type of a constant-aggregate parent; a missing
    /// or unknown type yields null, so the constructor falls back to "UNKNOWN".
    /// </summary>
    private static string ComputeTypeName(IKrlAggregate aggregate)
    {
      var type = aggregate.Type;

      if (type == null)
      {
        if (aggregate.Parent is IKrlConstantAggregate aggregateParent)
        {
          type = aggregateParent.GetDataType();
        }
      }

      if (type == null)
        return null;

      if (!type.IsUnknown())
        return type.GetName();

      return null;
    }

    /// <summary>
    /// Nullable targets convert to their underlying type because Convert.ChangeType cannot target
    /// Nullable&lt;T&gt;; for T = int? the value converts to int and is boxed back as int?.
    /// </summary>
    private static T ChangeType<T>(object value)
    {
      var t = typeof(T);

      var u = Nullable.GetUnderlyingType(t);
      if (u != null)
      {
        if (value == null)
          return (T)(object)null;

        return (T)Convert.ChangeType(value, u);
      }

      return (T)Convert.ChangeType(value, typeof(T));
    }

    private Component CreateComponent(string name, object value)
    {
      return new Component(name, value);
    }

    /// <summary>
    /// Pairs a name with a value: assigning a struct onto a struct merges rather than replaces,
    /// equality uses both name and value, and the hash uses the name alone.
    /// </summary>
    [DebuggerDisplay("{Name}: {Value}")]
    private sealed class Component : IFreezable, IEquatable<Component>
    {
      private object value;

      public Component(string name, object value)
      {
        Name = name ?? throw new ArgumentNullException(nameof(name));
        // Goes through the setter; as the field starts null, a non-null value is stored by
        // ExchangeValue and a null one is skipped.
        Value = value;
      }

      public object Value
      {
        get
        {
          return value;
        }

        set
        {
          // Values equal by object.Equals are skipped, so reassigning the same value does nothing.
          if (Equals(this.value, value))
            return;

          ExchangeValue(value);
        }
      }

      internal string Name { get; }

      public bool Equals(Component other)
      {
        if (other == null)
          return false;

        if (ReferenceEquals(this, other))
          return true;

        return Equals(value, other.value) && string.Equals(Name, other.Name);
      }

      /// <summary>
      /// Null values render as an empty string, strings use the NAME[] "text" form, nested structs
      /// their own Format, and every other value KrlTypeFormatter.
      /// </summary>
      public string Format(bool includeTypeName)
      {
        if (Value == null)
          return string.Empty;

        if (Value is IKrlStruct s)
          return Name + " " + s.Format(includeTypeName);

        if (Value is string str)
          // special case for strings
          return Name + "[] \"" + str + "\"";

        return Name + " " + KrlTypeFormatter.ToFormattedString(Value);
      }

      public void Freeze()
      {
        (Value as IFreezable)?.Freeze();
      }

      public override bool Equals(object obj)
      {
        if (obj == null)
          return false;
        if (ReferenceEquals(this, obj))
          return true;
        if (obj.GetType() != this.GetType())
          return false;
        return Equals((Component)obj);
      }

      public override int GetHashCode()
      {
        // Hashing the name alone stays consistent with Equals, since equal components have equal
        // names; the constructor rules out a null name.
        return Name?.GetHashCode() ?? 0;
      }

      public override string ToString()
      {
        if (Value == null)
          return string.Empty;

        if (Value is string str)
          return Name + "[] \"" + str + "\"";

        return Name + " " + KrlTypeFormatter.ToFormattedString(Value);
      }

      private void ExchangeValue(object newValue)
      {
        // When both old and new values are structs, the existing inner struct is kept and receives
        // only the new struct's initialized components through its indexer, so components null in
        // the new struct keep their old values and holders of the inner struct see the update; any
        // other combination replaces the value.
        if (value is IKrlStruct inner)
        {
          if (newValue is IKrlStruct otherStruct)
          {
            var componentsToSet = otherStruct.Where(c => otherStruct.IsComponentInitialized(c.Key));
            foreach (var c in componentsToSet)
              inner[c.Key] = c.Value;
            return;
          }
        }

        value = newValue;
      }
    }
  }
}
