/*
 * Holds code-generation settings read by XML serialization: a comma-separated list of built-in
 * extension names and a list of files not to delete. IsBuildInExtension checks a name against the
 * parsed list.
 */
using Syritia.Components;

namespace BelneVel.CodeGeneration
{
 using System.Collections.Generic;
 using System.Linq;
 using System.Xml.Serialization;
 using BelneVel.CodeGeneration.Model;

 [XmlRoot("CodeGenerationConfiguration")]
 public class CodeGenerationConfiguration : SyritiaComponentConfiguration
 {
  public const string SectionName = "BelneVel.CodeGeneration";
  private List<FileNotDeleteInfo> doNotDeleteFiles;
  [XmlAttribute("BuildInExtensions")]
  public string BuildInExtensions
  {
   get { return buildInExtensions; }
   set { buildInExtensions = value; }
  }

  [XmlElement("DoNotDelete")]
  public List<FileNotDeleteInfo> FilesNotToDelete
  {
   get
   {
    if (doNotDeleteFiles == null)
    {
     doNotDeleteFiles = new List<FileNotDeleteInfo>();
    }
    return doNotDeleteFiles;
   }
   set
   {
    doNotDeleteFiles = value;
   }
  }
  private string buildInExtensions = string.Empty;
  private List<string> extensions;
  public CodeGenerationConfiguration()
  {
  }

  /// <summary>
  /// Parsed on first use and then cached, so later changes to BuildInExtensions are ignored; spaces
  /// are removed before splitting, so " a, b" becomes "a" and "b", and matching is case-sensitive.
  /// </summary>
  private List<string> Extensions
  {
   get
   {
    if (extensions == null)
     extensions =
      BuildInExtensions.Replace(" ", string.Empty).Split(',').ToList();
    return extensions;
   }
  }
  public bool IsBuildInExtension(string extensionName)
  {
   return Extensions.Contains(extensionName);
  }

  public void Save()
  {
  }
 }
}
