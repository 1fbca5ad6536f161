/*
 * XML-serialized settings for the work-online component: where repositories live, how they are
 * named, and lists of filters, supported versions, mirrors, node factories and icons. Only
 * RepositoriesRootPath raises PropertyChanged; the other properties change silently.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.WorkOnlineWorkVisual
{
  [XmlRoot("WorkOnlineConfiguration")]
  public class WorkOnlineConfiguration : SyritiaComponentConfiguration, IWorkOnlineFactoryConfiguration, INotifyPropertyChanged
  {
    public const string RepositoryDirectoryName = "Repositories";

    public const string SectionName = "BelneVel.WorkOnline.General";

    private const string RepositoryPathIdentifier = "UserRepositories";

    private string repositoriesRootPath;

    public WorkOnlineConfiguration()
    {
      // Default naming pattern with placeholder tokens; the list properties are left null until
      // set.
      RepositoryNamePattern = "$RobotName$($ComputerName$)";
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string RepositoriesRootPath
    {
      get
      {
        return repositoriesRootPath;
      }
      set
      {
        // The comparison ignores case, so changing "C:\Repos" to "c:\repos" keeps the old casing
        // and raises no notification.
        if (string.Equals(repositoriesRootPath, value, System.StringComparison.InvariantCultureIgnoreCase))
        {
          return;
        }
        repositoriesRootPath = value;
        RaisePropertyChanged(nameof(RepositoriesRootPath));
      }
    }

    public string RepositoryNamePattern { get; set; }

    public List<RepositoryFilter> Filters { get; set; }
    public List<SupportedKrcVersion> SupportedKrcVersions { get; set; }
    public List<SupportedMirror> SupportedMirrors { get; set; }
    public List<NodeFactory> NodeFactories { get; set; }
    public List<RegisteredIcon> RegisteredIcons { get; set; }

    private void RaisePropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
