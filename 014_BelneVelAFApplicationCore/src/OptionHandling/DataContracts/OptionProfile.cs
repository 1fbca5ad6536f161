using System.Diagnostics;

namespace BelneVel.AFApplicationCore.OptionHandling.DataContracts
{
  /// <summary>
  /// Profile entry, containing a profile name and the path to the directory.
  /// </summary>
  [DebuggerDisplay("Name={" + nameof(Name) + "}, " + "IsDefault={" + nameof(IsDefault) + "}, Path={" + nameof(Path) + "}")]
  public class OptionProfile
  {
    /// <summary>
    /// IsDefault is fixed at construction, but Name and Path can change, so a renamed default
    /// profile still reports IsDefault.
    /// </summary>
    public OptionProfile(string name, string path, bool isDefault)
    {
      this.Name = name;
      this.Path = path;
      this.IsDefault = isDefault;
    }

    public bool IsDefault { get; }

    public string Name { get; set; }

    public string Path { get; set; }



  }
}
