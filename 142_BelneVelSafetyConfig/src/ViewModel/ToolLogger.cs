using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using BelneVel.Common.ResourceAccess;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel
{
  /// <summary>
  /// Logger class used for generating log message for safety tool changes.
  /// </summary>
  public class ToolLogger : IToolLogger
  {
    /// <summary>
    /// Activation parameter key string.
    /// </summary>
    private const string ActivationKey = "Activation";

    /// <summary>
    /// Spheres dictionary key string.
    /// </summary>
    private const string SpheresKey = "Spheres";

    /// <summary>
    /// TCP X parameter key string.
    /// </summary>
    private const string TcpXKey = "TCP X";

    /// <summary>
    /// TCP Y parameter key string.
    /// </summary>
    private const string TcpYKey = "TCP Y";

    /// <summary>
    /// TCP Z parameter key string.
    /// </summary>
    private const string TcpZKey = "TCP Z";

    /// <summary>
    /// Tool name key string.
    /// </summary>
    private const string ToolNameKey = "ToolNames";

    #region Internal variables

    /// <summary>
    /// Dictionary to keep track of changed tool parameters.
    /// </summary>
    private readonly Dictionary<string, string> toolChangeDictionary = new Dictionary<string, string>();

    /// <summary>
    /// Parameter API access reference.
    /// </summary>
    private readonly IParameterAccess parameterAccess;

    /// <summary>
    /// List of changed spheres.
    /// </summary>
    private readonly List<string> changedSpheres83 = new List<string>();

    /// <summary>
    /// String resource provider.
    /// </summary>
    private readonly IIndexedResourceAccessor resources;

    /// <summary>
    /// Saved values of relevant parameters.
    /// </summary>
    private SavedValues savedValues;

    /// <summary>
    /// The number of the tool to be logged.
    /// </summary>
    private readonly uint toolNumber;

    /// <summary>
    /// This is required to access the data given by the API.
    /// </summary>
    private readonly IToolParameter toolParam;

    #endregion

    #region Setup methods

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolLogger"/> class.
    /// </summary>
    /// <param name="toolNumber">Number of the tool this logger operates for.</param>
    /// <param name="parameterAccess">Parameter access interface implementation.</param>
    /// <param name="resources">The resource accessor.</param>
    public ToolLogger(uint toolNumber, IParameterAccess parameterAccess, IIndexedResourceAccessor resources)
    {
      // The number only selects which controller parameters are read for the saved values.
      this.toolNumber = toolNumber;
      toolParam = new ToolParameter(resources);
      this.parameterAccess = parameterAccess ?? throw new ArgumentNullException(nameof(parameterAccess));
      this.resources = resources ?? throw new ArgumentNullException(nameof(resources));
      // All saved values start as null, so the first lookup of each one reads it from parameter
      // access and keeps it as the baseline.
      savedValues = new SavedValues();
    }

    #endregion

    #region Generation methods

    /// <summary>
    /// Creates a log message if a sphere changed.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <returns>The log message text.</returns>
    public string LogSphereChanged(object sender)
    {
      // A sender that is not a sphere adds nothing, but the message is still rebuilt from the
      // changes gathered so far.
      if (sender is ISafetyToolSphere sphere)
      {
        // Each name is listed once, in the order of its first change.
        AddChangedSphereToList(sphere.SphereName);
      }

      // Aggregate without a seed throws on an empty list, hence the guard. For example, "S1" and
      // "S2" give "S1, S2".
      if (changedSpheres83.Any())
      {
        // The spheres entry is replaced each time with the full list of changed spheres.
        AddOrUpdateDictionary(SpheresKey, changedSpheres83.Aggregate((current, next) => current + ", " + next));
      }

      return GetFinalizedLogMessage();
    }

    /// <summary>
    /// Creates a log message if a tool parameter changed.
    /// </summary>
    /// <param name="sender">The event sender.</param>
    /// <returns>The log message text.</returns>
    public string LogToolParameterChanged(object sender)
    {
      // The first matching case wins, so a sender that implements more than one of these
      // interfaces is handled as a double.
      switch (sender)
      {
        case IDoubleValueData doubleValueData:
          OnDoubleParameterChanged(doubleValueData);
          break;
        case ITypedValueData<string> stringValueData:
          OnStringParameterChanged(stringValueData);
          break;
        case IEnumValueData enumValueData:
          OnEnumParameterChanged(enumValueData);
          break;
        default:
          // Senders of any other type throw rather than being ignored.
          throw new ArgumentException("Unsupported type of tool parameter attempted to log.");
      }

      // The result covers every change gathered since the last save, not only this one.
      return GetFinalizedLogMessage();
    }

    /// <summary>
    /// Creates a log message if spheres in the generic collection were changed.
    /// </summary>
    /// <param name="spheres">The readonly collections of spheres.</param>
    public string LogSpherePoolChanged(IReadOnlyCollection<ISafetyToolSphere> spheres)
    {
      // The list is rebuilt from the pool's change flags and does not touch changedSpheres83. If
      // no sphere is flagged, an existing spheres entry is left as it is.
      var changedSpheres = spheres.Where(s => s.MonitoringEnabled.ValueHasChanged || s.Radius.ValueHasChanged || SphereCenterValuesChanged(s)).Select(s => s.SphereName).ToList();
      if (changedSpheres.Any())
      {
        AddOrUpdateDictionary(SpheresKey, changedSpheres.Aggregate((current, next) => current + ", " + next));
      }

      return GetFinalizedLogMessage();
    }

    /// <summary>
    /// Clears the dictionary holding the log messages.
    /// </summary>
    public void ClearLogMessagesOnSave()
    {
      toolChangeDictionary.Clear();
      // savedValues is a mutable struct field, so Reset changes it in place. If the field were
      // readonly, Reset would only clear a copy.
      savedValues.Reset();
      // After a save, the next change compares against values read fresh from parameter access.
      changedSpheres83.Clear();
    }

    /// <summary>
    /// Returns whether any of the X, Y or Z parameters changed.
    /// </summary>
    /// <param name="sphere">The sphere to check for changes.</param>
    private static bool SphereCenterValuesChanged(ISafetyToolSphere sphere)
    {
      return sphere.CenterX.ValueHasChanged || sphere.CenterY.ValueHasChanged || sphere.CenterZ.ValueHasChanged;
    }

    /// <summary>
    /// Adds (if it doesn't exist already) sphere's name to the list of changed spheres.
    /// </summary>
    /// <param name="sphereName">The name of the sphere to add.</param>
    private void AddChangedSphereToList(string sphereName)
    {
      // The comparison is ordinal and case-sensitive, so names differing only in case count as
      // different spheres.
      if (!changedSpheres83.Contains(sphereName))
      {
        changedSpheres83.Add(sphereName);
      }
    }

    /// <summary>
    /// Adds or update changes in a dictionary holding the log messages.
    /// </summary>
    /// <param name="key">Parameter id.</param>
    /// <param name="value">New value to set into the dictionary key.</param>
    /// <param name="oldValue">Previous value for the key.</param>
    private void AddOrUpdateDictionary(string key, string value, string oldValue = "")
    {
      if (!toolChangeDictionary.ContainsKey(key))
      {
        // The text is rebuilt from the latest value every time, so the entry always pairs the
        // original old value with the newest value.
        toolChangeDictionary.Add(key, GenerateMessage(key, value, oldValue));
      }
      else
      {
        toolChangeDictionary[key] = GenerateMessage(key, value, oldValue);
      }
    }

    /// <summary>
    /// Adds or modifies a value to a dictionary if it has changed from the original value.
    /// </summary>
    /// <param name="key">Equivalent of a parameter id.</param>
    /// <param name="value">New value of the parameter to check and add.</param>
    private void AddOrUpdateDictionaryIfChanged(string key, string value)
    {
      // Get the saved value (original value before the change).
      var storedValue = GetSavedValue(key);
      // Both sides are strings formatted with the invariant culture. With a stored "100", an edit
      // to "120" logs "from 100 to 120", and a later edit back to "100" removes the entry.
      if (value != storedValue)
      {
        AddOrUpdateDictionary(key, value, storedValue);
      }
      else
      {
        // If the value changed, and back, remove the value for the key from the dictionary if it exists.
        if (toolChangeDictionary.ContainsKey(key))
        {
          toolChangeDictionary.Remove(key);
        }
      }
    }

    /// <summary>
    /// Creates a message for changed activation value.
    /// </summary>
    /// <param name="value">New value.</param>
    private string CreateActivationChangedMessage(string value)
    {
      // Only "1" reads as enabled. Any other value, including empty, is reported as disabled.
      return string.Format(
        resources.Strings[@"ChangeLog_ToolActivated"],
        value == "1" ? resources.Strings[@"Enabled"].ToLower(CultureInfo.InvariantCulture) : resources.Strings[@"Disabled"].ToLower(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Creates message a for changed parameter value.
    /// </summary>
    /// <param name="key">Parameter id.</param>
    /// <param name="value">New value.</param>
    /// <param name="oldValue">Previous value.</param>
    private string CreateParameterChangedFromToMessage(string key, string value, string oldValue)
    {
      // The arguments are passed as label, old value, new value. Only the tool name key is shown
      // through the localized "Name" text; TCP keys are shown as they are, for example "TCP X".
      return string.Format(resources.Strings[@"ChangeLog_ToolParameterChangedFromTo"], key == ToolNameKey ? resources.Strings[@"Name"] : key, oldValue, value);
    }

    /// <summary>
    /// Creates a message for changed parameter value, where the parameter is generated or created and no previous value exists.
    /// </summary>
    /// <param name="key">Parameter id.</param>
    /// <param name="value">New value.</param>
    private string CreateParameterChangedToMessage(string key, string value)
    {
      return string.Format(resources.Strings[@"ChangeLog_ToolParameterChangedTo"], key == ToolNameKey ? resources.Strings[@"Name"] : key, value);
    }

    /// <summary>
    /// Creates message containing information about changed spheres.
    /// </summary>
    /// <param name="changedSpheres">String containing sphere names.</param>
    private string CreateSphereChangedMessage(string changedSpheres)
    {
      return string.Format(resources.Strings[@"ChangeLog_ToolSphereChanged"], changedSpheres);
    }

    /// <summary>
    /// Generates the message for a key and value based on the dictionary.
    /// </summary>
    /// <param name="key">Dictionary key.</param>
    /// <param name="value">Value to put into the message.</param>
    /// <param name="oldValue">Previous value.</param>
    private string GenerateMessage(string key, string value, string oldValue = "")
    {
      switch (key)
      {
        case ActivationKey:
          return CreateActivationChangedMessage(value);
        case TcpXKey:
        case TcpYKey:
        case TcpZKey:
        case ToolNameKey:
          // An empty old value means no baseline exists. That is always so for the name, and for a
          // TCP value whose parameter was missing. These cases fall through to the "changed to"
          // message.
          if (oldValue != string.Empty)
          {
            return CreateParameterChangedFromToMessage(key, value, oldValue);
          }

          break;
        case SpheresKey:
          return CreateSphereChangedMessage(value);
        default:
          // Keys reaching this point must be one of the constants above.
          throw new KeyNotFoundException("Unsupported key used for logging message generation");
      }

      return CreateParameterChangedToMessage(key, value);
    }

    /// <summary>
    /// Produces a finalized log message to be returned to the logging sink.
    /// Makes sure the individual parts of the log message are ordered to suit the current standard.
    /// </summary>
    /// <returns>Log message to be used in logging sink.</returns>
    private string GetFinalizedLogMessage()
    {
      // When nothing has changed, the result is an empty string, not null.
      var finalizedMessage = new StringBuilder();

      // If there are changes, generate a message.
      if (toolChangeDictionary.Any())
      {
        // Conform to the expected ordering - first activation changes, then other parameter changes and then sphere changes.
        if (toolChangeDictionary.TryGetValue(ActivationKey, out var value))
        {
          // Every part is followed by a space, so a non-empty result ends with one.
          finalizedMessage.Append(value + " ");
        }

        // Between activation and spheres, TCP and name entries follow the dictionary's enumeration
        // order, which Dictionary does not define.
        foreach (var message in toolChangeDictionary)
        {
          if (message.Key != ActivationKey && message.Key != SpheresKey)
          {
            finalizedMessage.Append(message.Value + " ");
          }
        }

        if (toolChangeDictionary.TryGetValue(SpheresKey, out value))
        {
          finalizedMessage.Append(value + " ");
        }
      }

      return finalizedMessage.ToString();
    }

    /// <summary>
    /// Retrieves a value from parameter access for a given parameter id.
    /// </summary>
    /// <param name="id">The parameter id.</param>
    private string GetParameterStringById(string id)
    {
      // A missing parameter or a null value yields an empty string, which is later treated as "no
      // previous value".
      return parameterAccess.GetParameter(id)?.Value?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }

    #endregion

    #region Value handling methods

    /// <summary>
    /// Gets a specific saved TCP parameter.
    /// </summary>
    /// <param name="parameterId">The parameter id indicating which TCP parameter to obtain.</param>
    private string GetSavedTcpValue(string parameterId)
    {
      switch (parameterId)
      {
        case TcpXKey:
          // The parameter is read once and kept as the baseline until Reset, even if it changes in
          // between.
          return savedValues.TcpX ?? (savedValues.TcpX = GetParameterStringById(toolParam.GetTcpXId(toolNumber)));
        case TcpYKey:
          return savedValues.TcpY ?? (savedValues.TcpY = GetParameterStringById(toolParam.GetTcpYId(toolNumber)));
        case TcpZKey:
          return savedValues.TcpZ ?? (savedValues.TcpZ = GetParameterStringById(toolParam.GetTcpZId(toolNumber)));
        default:
          throw new ArgumentException("Unsupported parameter ID used for parameter access during logging.");
      }
    }

    /// <summary>
    /// Gets the saved parameter value based on its id.
    /// </summary>
    /// <param name="parameterId">The parameter id.</param>
    private string GetSavedValue(string parameterId)
    {
      switch (parameterId)
      {
        case TcpXKey:
        case TcpYKey:
        case TcpZKey:
          return GetSavedTcpValue(parameterId);
        case ToolNameKey:
          // The name has no baseline, so any non-empty name is logged with the "changed to"
          // message. An empty name removes the entry.
          return string.Empty; // The name parameter can just be used for message.
        case ActivationKey:
          // The activation baseline is cached in the same way as the TCP values.
          return savedValues.Activation ?? (savedValues.Activation = GetParameterStringById(toolParam.GetActivationId(toolNumber)));
        default:
          throw new ArgumentException("Unsupported parameter ID used for parameter access during logging.");
      }
    }

    /// <summary>
    /// Triggers logging based on received information that a double value parameter has been changed.
    /// </summary>
    /// <param name="doubleValueData">Object with double value info.</param>
    private void OnDoubleParameterChanged(IDoubleValueData doubleValueData)
    {
      // The label is used as the key, so it must be a TCP key. Other labels throw in
      // GetSavedValue, and unlabeled data is ignored.
      if (!string.IsNullOrEmpty(doubleValueData.Label))
      {
        var valueDataLabel = doubleValueData.Label;
        // The invariant culture keeps the format stable against the baseline, for example 12.5
        // becomes "12.5" in every locale.
        var value = doubleValueData.Value.ToString(CultureInfo.InvariantCulture);
        AddOrUpdateDictionaryIfChanged(valueDataLabel, value);
      }
    }

    /// <summary>
    /// Triggers logging based on received information that an enum value parameter has been changed.
    /// </summary>
    /// <param name="enumValueData">Object with enum value info.</param>
    private void OnEnumParameterChanged(IEnumValueData enumValueData)
    {
      if (!string.IsNullOrEmpty(enumValueData.Label))
      {
        // The label is only checked for presence, so every labeled enum change is logged as
        // activation.
        AddOrUpdateDictionaryIfChanged(ActivationKey, enumValueData.Value.ToString());
      }
    }

    /// <summary>
    /// Triggers logging based on received information that a string value parameter has been changed.
    /// </summary>
    /// <param name="stringValueData">Object with string value info.</param>
    private void OnStringParameterChanged(ITypedValueData<string> stringValueData)
    {
      // Here the Id, not the label, is the key. It must be ToolNames, or GetSavedValue throws.
      if (!string.IsNullOrEmpty(stringValueData.Id))
      {
        AddOrUpdateDictionaryIfChanged(stringValueData.Id, stringValueData.Value);
      }
    }

    #endregion

    /// <summary>
    /// Struct of saved sphere value string variables.
    /// </summary>
    private struct SavedValues
    {
      /// <summary>
      /// Saved activation value.
      /// </summary>
      [JetBrains.Annotations.CanBeNull]
      public string Activation;

      /// <summary>
      /// Saved X tcp value.
      /// </summary>
      [JetBrains.Annotations.CanBeNull]
      public string TcpX;

      /// <summary>
      /// Saved Y tcp value.
      /// </summary>
      [JetBrains.Annotations.CanBeNull]
      public string TcpY;

      /// <summary>
      /// Saved Z tcp value.
      /// </summary>
      [JetBrains.Annotations.CanBeNull]
      public string TcpZ;

      /// <summary>
      /// Resets all the saved values so the next value a cached one will be accessed.
      /// </summary>
      public void Reset()
      {
        // Null rather than empty marks "not read yet", because empty is a valid cached result for
        // a missing parameter.
        TcpX = null;
        TcpY = null;
        TcpZ = null;
        Activation = null;
      }
    }
  }
}
