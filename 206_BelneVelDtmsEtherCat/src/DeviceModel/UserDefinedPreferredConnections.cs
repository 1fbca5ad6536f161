/*
 * Manages user-defined connection files kept in the "EtherCatConnections" repository folder of the
 * active device controller. These files can be listed, added, removed, exported, or read as a
 * ConfigurationRoot. Each archive operation first resolves the folder through GetRoutingFolder.
 * Without a folder, it yields nothing, does nothing or returns null. Files are matched by exact,
 * case-sensitive name. ExportStandardFileTo works on the built-in configuration file instead. It
 * writes a copy that keeps only the device-type and preferred-connection sections.
 */
namespace BelneVel.Dtms.EtherCat.DeviceModel
{
  using System.Xml;
  using System.IO;
  using System.Linq;
  using System.Collections.Generic;
  using System.ComponentModel;
  using Syritia.ObjectStore;
  using Syritia.UIFramework;
  using Syritia.Archive;
  using BelneVel.AtomsServices;
  using BelneVel.Dtms.Common;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.Dtms.EtherCat.Configuration;
  using System;

  public static class UserDefinedPreferredConnections
  {
    private static readonly string userDefConnectionsFolder = "EtherCatConnections";

    /// <summary>
    /// This is an iterator, so the folder is resolved only when the result is enumerated, and again
    /// on each enumeration.
    /// </summary>
    public static IEnumerable<string> GetUserPreferredConnectionsFiles(IServiceProvider site)
    {
      IArchiveFolder folder = GetRoutingFolder(site);

      if (folder == null)
      {
        yield break;
      }

      foreach (IArchiveFile file in folder.Files)
      {
        yield return file.Name;
      }
    }

    public static void RemoveFile(IServiceProvider site, string fileName)
    {
      IArchiveFolder folder = GetRoutingFolder(site);
      if (folder == null)
      {
        return;
      }
      // Only the file name is compared, so "dir\a.xml" matches the stored "a.xml".
      string fileNameToCheck = Path.GetFileName(fileName);
      IArchiveFile fileToRemove = folder.Files.FirstOrDefault(x => string.Equals(x.Name, fileNameToCheck));

      if (fileToRemove != null)
      {
        fileToRemove.Remove();
      }
    }

    /// <summary>
    /// Any project file with the same name is removed first, so adding replaces it. Returns the
    /// name the folder gives the added file, or null when no folder is available.
    /// </summary>
    public static string AddFileToProject(IServiceProvider site, string fileName)
    {
      IArchiveFolder folder = GetRoutingFolder(site);
      if (folder == null)
      {
        return null;
      }
      string fileNameToCheck = Path.GetFileName(fileName);
      IArchiveFile fileToRemove = folder.Files.FirstOrDefault(x => string.Equals(x.Name, fileNameToCheck));

      if (fileToRemove != null)
      {
        fileToRemove.Remove();
      }

      return folder.Add(new FileInfo(fileName)).Name;
    }

    public static void ExportFileTo(IServiceProvider site, string fileName, string exportToFile)
    {
      IArchiveFolder folder = GetRoutingFolder(site);
      if (folder == null)
      {
        return;
      }
      string fileNameToCheck = Path.GetFileName(fileName);
      IArchiveFile file = folder.Files.FirstOrDefault(x => string.Equals(x.Name, fileNameToCheck));
      // If no file with that name exists, nothing is exported.
      file?.Copy(new FileInfo(exportToFile), false, true);
    }

    public static void ExportStandardFileTo(string exportToFile)
    {
      // File.Copy without overwrite throws if exportToFile already exists.
      File.Copy(BelneVel.Dtms.EtherCat.Extensions.EthercatConfigurationFile, exportToFile);
      List<string> toRemove = new List<string> { "EtherCatDeviceTypes", "EtherCatPreferredConnections" };
      List<XmlNode> nodesToRemove = new List<XmlNode>();

      // Load the configuration file we've just copied into exportToFile, scan the contained "configuration" node
      // and delete all child-nodes that are not among the names given in toRemove.
      XmlDocument doc = new XmlDocument();
      doc.Load(exportToFile);
      // The configuration node may sit anywhere in the document, and only the first match is
      // trimmed.
      var configNodes = doc.SelectNodes(@"//configuration");
      if (configNodes == null || configNodes.Count == 0)
      {
        return;
      }

      var configNode = configNodes[0];
      
      foreach (XmlNode node in configNode.ChildNodes)
      {
        if (!toRemove.Contains(node.Name))
        {
          nodesToRemove.Add(node);
        }
      }

      // Nodes are removed in a second pass because removing them while iterating ChildNodes would
      // change the list being walked.
      foreach (XmlNode node in nodesToRemove)
      {
        node.ParentNode?.RemoveChild(node);
      }

      doc.Save(exportToFile);
    }

    /// <summary>
    /// The name is matched as given, without stripping directories. Returns null for an empty name,
    /// a missing folder or an unknown file. The stream is disposed after deserializing.
    /// </summary>
    internal static ConfigurationRoot GetUserPreferredConnections(ISite site, string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        return null;
      }

      IArchiveFolder folder = GetRoutingFolder(site);
      if (folder == null)
      {
        return null;
      }

      IArchiveFile file = folder.Files.FirstOrDefault(x => string.Equals(x.Name, fileName));

      if (file != null)
      {
        using (Stream stream = file.OpenRead())
        {
          return SerializerHelper.Read<ConfigurationRoot>(stream);
        }
      }

      return null;
    }

    /// <summary>
    /// Returns null when no command provider is registered or no device controller is active; the
    /// callers above then do nothing or return null.
    /// </summary>
    private static IArchiveFolder GetRoutingFolder(IServiceProvider site)
    {
      ICommandProvider cmdProvider = site.GetService(typeof(ICommandProvider)) as ICommandProvider;

      if (cmdProvider == null)
      {
        return null;
      }

      IDeviceControllerContext ctx = DeviceControllerContext.GetContext(site.GetService(typeof(IUIFramework2)) as IUIFramework2);

      if (ctx.ActiveDeviceController == null)
      {
        return null;
      }

      IObjectStore store = site.GetService(typeof(IObjectStore)) as IObjectStore;
      IGetRepositoryForToolCommand cmd = cmdProvider.GetCommand<IGetRepositoryForToolCommand>(store);
      // The command is run with the active device controller and the folder name, and the
      // repository it then exposes is returned.
      cmd.Execute(ctx.ActiveDeviceController, userDefConnectionsFolder);
      return cmd.Repository;
    }
  }
}
