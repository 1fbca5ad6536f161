using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Model
{
  /// <summary>
  ///   Class PropertyAccess.
  /// </summary>
  public class PropertyAccess : IPropertyAccess
  {
    private readonly IPropertyAccessMessageHandler messageHandler;
    private readonly IList<IParameterSource> sources;

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyAccess" /> class.
    /// </summary>
    /// <param name="sources">The sources.</param>
    public PropertyAccess(IList<IParameterSource> sources, IPropertyAccessMessageHandler messageHandler)
    {
      this.messageHandler = messageHandler;
      // A null source list acts as an empty one, so every lookup falls back to the property's own
      // value and setter.
      this.sources = sources ?? new IParameterSource[] {};
    }

    /// <summary>
    /// Without a message handler, conflicts between sources are still resolved but no warning is
    /// given.
    /// </summary>
    public PropertyAccess(IList<IParameterSource> sources)
      : this(sources, null)
    {
    }

    /// <summary>
    ///   Gets the property value.
    /// </summary>
    /// <typeparam name="T">The value type.</typeparam>
    /// <param name="property">The property.</param>
    /// <returns>The property value.</returns>
    public T GetPropertyValue<T>(IProperty<T> property)
    {
      // The sources are checked in list order, so when several hold the value the first one wins,
      // e.g. sources A, B, C all holding it return A's value.
      var answeringSources = sources.Where(s => s.ValueExists(property)).ToArray();
      if (answeringSources.Length == 1)
      {
        return answeringSources[0].GetValue(property);
      }
      if (answeringSources.Length > 1)
      {
        WriteMultipleParameterSourcesWarning(property.Name, answeringSources[0].Name,
                                             answeringSources.Select(s => s.Name).ToArray());
        return answeringSources[0].GetValue(property);
      }
      // When no source holds the value, the property's own stored value is used.
      return property.Value;
    }

    /// <summary>
    ///   Returns true if the property exists.
    /// </summary>
    /// <typeparam name="T">The value type.</typeparam>
    /// <param name="property">The property.</param>
    /// <returns>True if the property exists.</returns>
    public bool PropertyExists<T>(IProperty<T> property)
    {
      return property.Exists || sources.Any(s => s.ValueExists(property));
    }

    /// <summary>
    ///   Sets the property value.
    /// </summary>
    /// <typeparam name="T">The value type. </typeparam>
    /// <param name="property">The property.</param>
    /// <param name="value">The value.</param>
    /// <param name="context">The context.</param>
    /// <returns>True if value was set.</returns>
    public bool SetPropertyValue<T>(IProperty<T> property, T value, IEnvironmentContext context)
    {
      // Unlike reading, a write goes to every source that holds the value, so they stay
      // consistent; the result is true if any of them changed.
      var answeringSources = sources.Where(s => s.ValueExists(property)).ToArray();
      if (answeringSources.Length > 0)
      {
        var modified = false;
        foreach (var source in answeringSources)
        {
          modified |= source.SetValue(property, value);
        }
        return modified;
      }
      // The property itself is only written when no source holds the value, and that write goes
      // through the access-rights check in the context.
      return property.SetValue(context, value);
    }

    private string OtherNames(IEnumerable<string> sourceNames, string winningSource)
    {
      var otherNames = new StringBuilder();
      // Names are compared by text, so a source sharing the winner's name is also dropped from the
      // list.
      foreach (var sourceName in sourceNames.Where(sourceName => sourceName != winningSource))
      {
        otherNames.AppendFormat("{0}, ", sourceName);
      }
      // Trims the trailing separator, e.g. "B, C, " becomes "B, C".
      return otherNames.ToString().TrimEnd(' ', ',');
    }

    private void WriteMultipleParameterSourcesWarning(string parameterName, string winningSource, string[] sourceNames)
    {
      if (messageHandler != null)
      {
        // Exactly two sources use their own message key; three or more share the general one.
        if (sourceNames.Length == 2)
        {
          messageHandler.Warning("TwoParameterSources", parameterName, winningSource,                                 
                                 OtherNames(sourceNames, winningSource));
        }
        else
        {
          messageHandler.Warning("MultipleParameterSources", parameterName, winningSource,
                                 OtherNames(sourceNames, winningSource));
        }
      }
    }
  }
}
