/*
 * Stores connection descriptions as Connection elements inside a Connections.xml file under a
 * given directory. Load and Save read and write the same three attributes.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Connections
{
  public class XmlConnectionPersistence : IConnectionPersistence
  {
    private readonly string path;

    public XmlConnectionPersistence(string path)
    {
      this.path = Path.Combine(path, FileName);
    }

    public static string FileName { get; } = "Connections.xml";

    public IEnumerable<ConnectionDescription> Load()
    {
      var result = new List<ConnectionDescription>();
      // A missing file is not an error: Load then returns an empty list.
      if (File.Exists(this.path))
      {
        var document = XElement.Load(this.path);
        foreach (var connectionElement in document.Descendants("Connection"))
        {
          // A Connection element without a Type attribute passes null, so the
          // ConnectionDescription constructor throws ArgumentNullException. Descendants also picks
          // up Connection elements nested at any depth.
          result.Add(new ConnectionDescription(connectionElement.GetAttributeValue<string>("Type", null),
            connectionElement.GetAttributeValue<string>("ConnectionString", null))
          {
            LastActive = connectionElement.GetAttributeValue("LastActive", false)
          });
        }
      }

      return result;
    }

    public void Save(IEnumerable<ConnectionDescription> connectionDescriptions)
    {
      var connectionsElement = new XElement("Connections");

      foreach (var description in connectionDescriptions)
      {
        connectionsElement.Add(GetElement(description));
      }

      new XDocument(connectionsElement).SaveAsHiddenFile(this.path);
    }

    private static XElement GetElement(ConnectionDescription connectionDescription)
    {
      var descriptionElement = new XElement("Connection");
      descriptionElement.SetAttributeValue("Type", connectionDescription.Type);
      descriptionElement.SetAttributeValue("ConnectionString", connectionDescription.ConnectionString);

      // LastActive is written only when true, and Load defaults a missing attribute to false, so
      // the flag survives a round trip.
      if (connectionDescription.LastActive)
      {
        descriptionElement.SetAttributeValue("LastActive", connectionDescription.LastActive);
      }

      return descriptionElement;
    }
  }
}
