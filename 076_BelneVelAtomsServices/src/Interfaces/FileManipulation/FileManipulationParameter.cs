namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// A named parameter of a file manipulation action.
  /// </summary>
  public class FileManipulationParameter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FileManipulationParameter"/> class.
    /// </summary>
    /// <param name="name">the parameter name</param>
    /// <param name="value">the parameter value</param>
    public FileManipulationParameter(string name, object value)
    {
      this.Name = name;
      this.Value = value;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public object Value { get; set; }
  }
}
