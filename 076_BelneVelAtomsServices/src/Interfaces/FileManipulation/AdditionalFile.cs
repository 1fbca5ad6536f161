namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// An additional file of a file manipulation action.
  /// </summary>
  public class AdditionalFile
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AdditionalFile"/> class.
    /// </summary>
    /// <param name="name">the file name</param>
    /// <param name="content">the file content</param>
    public AdditionalFile(string name, string content)
    {
      this.Name = name;
      this.Content = content;
    }

    /// <summary>
    /// Gets the content.
    /// </summary>
    public string Content { get; private set; }

    /// <summary>
    /// Gets the file name.
    /// </summary>
    public string Name { get; set; }
  }
}
