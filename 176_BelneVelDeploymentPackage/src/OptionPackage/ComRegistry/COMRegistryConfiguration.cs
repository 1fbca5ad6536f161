/*
 * An XML-serialized list of file names, empty after construction; the static runtime-tools flag is
 * kept out of serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace BelneVel.DeploymentPackage.OptionPackage.ComRegistry
{
  public class COMRegistryConfiguration
  {
    public COMRegistryConfiguration()
    {
      FileNames = new List<string>();
    }

    [XmlIgnore]
    public static bool IsRuntimeToolsEnabled { get; set; }

    public List<string> FileNames { get; set; }
  }
}
