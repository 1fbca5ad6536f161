using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.MadaConfig
{
  /// <summary>
  /// Die Schnittstelle für das Einlesen der Konfigurationsparameter.
  /// </summary>
  [XmlRoot("WorkVisualMadaConfiguration")]
  public class WorkVisualMadaConfiguration : SyritiaComponentConfiguration
  {
    /// <summary>
    /// Defaults apply when the XML attributes are absent: relative path Config\User\Common and
    /// generation switched on.
    /// </summary>
    private string configUserCommonPath = @"Config\User\Common";
    private bool generateFiles = true; 

    #region Implementation of Syritia.Core.Configuration.IConfiguration
    /// <summary>
    /// Beschreibt den Pfad, an dem sich die globalen externe-Motordaten-Dateien befinden.
    /// </summary>
    [XmlAttribute("ExtFilesConfigUserCommonPath")]
    public string ConfigUserCommonPath
    {
      get { return this.configUserCommonPath; }
      set { this.configUserCommonPath = value; }
    }
    /// <summary>
    /// Beschreibt, ob MADA-Files erzeugt werden sollen.
    /// </summary>
    [XmlAttribute("GenerateMadaFiles")]
    public bool GenerateFiles
    {
      get { return this.generateFiles; }
      set { this.generateFiles = value; }
    }

    #endregion
  }
}
