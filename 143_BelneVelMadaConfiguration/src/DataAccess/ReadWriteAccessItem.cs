using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;

namespace BelneVel.MadaConfiguration.DataAccess
{
  [DebuggerDisplay("ModelPath={ModelPath}, TargetPath={TargetPath}")]
  public class ReadWriteAccessItem
  {
    public string Name
    {
      get
      {
        // This check keeps Name from ever being null.
        if (string.IsNullOrEmpty(this.ModelPath))
          return string.Empty;

        // For example, ModelPath "a/b/Axis.dat" gives "Axis". In .NET Framework this throws if the
        // path holds invalid path characters.
        return Path.GetFileNameWithoutExtension(this.ModelPath);
      }
    }

    #region XML binding properties

    /// <summary>
    /// represents the data access mode to access the data from e.g. <c>Read, Write</c>
    /// </summary>
    [XmlAttribute()]
    public string DataAccessMode { get; set; }

    /// <summary>
    /// represents the path of the model
    /// </summary>
    [XmlAttribute()]
    public string ModelPath { get; set; }


    /// <summary>
    /// represents the path of the attributes e.g. the target file name
    /// </summary>
    [XmlAttribute()]
    public string TargetPath { get; set; }
    #endregion
  }
}
