namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features
{
  /// <summary>
  /// Base class for all safety configuration properties
  /// </summary>
  /// <typeparam name="T">Type of property</typeparam>
  public abstract class SafetyParamBase<T>
  {
    /// <summary>
    /// Default value for property
    /// </summary>
    public T Default { get; protected set; }

    /// <summary>
    /// Check whether property is set to default value
    /// </summary>
    public bool IsDefault => Value.Equals(Default);

    /// <summary>
    /// Property value
    /// </summary>
    public T Value
    {
      get => GetValue();
      set => SetValue(value);
    }

    protected abstract T GetValue();
    protected abstract void SetValue(T newValue);
    /// <summary>
    /// Reads Value back after setting it, so a value the underlying data changed or rejected
    /// surfaces as a ScriptException.
    /// </summary>
    protected void AssertParameterSetting(T expectedValue, string paramName)
    {
      if (!Value.Equals(expectedValue))
      {
        throw new ScriptException(
            $"Setting of {paramName} failed. Current value: {Value}, expected value: {expectedValue}");
      }
    }
  }
}
