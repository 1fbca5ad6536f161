/*
 * Provides the shared loading logic for device description providers that read XML. A subclass
 * names the root element it expects and supplies how devices and referenced files are read from a
 * parsed document. CanOpen, GetDevices and GetReferencedFiles each parse the file anew with the
 * same reader settings, so no document is kept between calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Syritia.Fdt.Container;

namespace BelneVel.SignalConnection.ImportExportWizards.DeviceDescriptionImport {
  public class ReferencedFile {
    /// <summary>
    /// Rejects a null path up front, so File is never null.
    /// </summary>
    internal ReferencedFile(string file, bool required) {
      if(file == null) {
        throw new System.ArgumentNullException();
      }
      File = file;
      Required = required;
    }

    internal string File { get; private set; }
    internal bool Required { get; private set; }
  }

  /// <summary>
  /// Base class for XML based Device Description providers that provides common functions.
  /// </summary>
  public abstract class XmlDeviceDescriptionProvider : IDeviceDescriptionProvider {
    /// <summary>
    /// Set from FdtPaths once, when the type is first initialized.
    /// </summary>
    internal static string LandaliaDtmBasePath = FdtPaths.DeviceDescriptionPath;

    private readonly string nameOfTopLevelTag;

    public abstract string BasePath {
      get;
    }

    public abstract string GetTargetPath(string path);
    protected abstract IList<Device> GetDevices(XDocument document);
    protected abstract IEnumerable<ReferencedFile> GetReferencedFiles(XDocument document);

    protected XmlDeviceDescriptionProvider(string nameOfTopLevelTag) {
      this.nameOfTopLevelTag = nameOfTopLevelTag;
    }

    XmlDeviceDescriptionProvider() { }

    /// <summary>
    /// Returns false instead of throwing for a missing file or malformed XML, then accepts the file
    /// only when the root element name equals the tag given to the constructor. Other exceptions,
    /// such as access errors while opening, are not caught here.
    /// </summary>
    public bool CanOpen(string filePath) {
      if(!File.Exists(filePath)) {
        return false;
      }

      XDocument doc;
      try {
        doc = Load(filePath);
      } catch(XmlException) {
        return false;
      }

      if(doc == null) {
        return false;
      }

      return doc.Root.Name == nameOfTopLevelTag;
    }

    public virtual IEnumerable<ReferencedFile> GetReferencedFiles(string basePath) {
      return GetReferencedFiles(Load(basePath));
    }

    public virtual IList<Device> GetDevices(string filePath) {
      return GetDevices(Load(filePath));
    }

    /// <summary>
    /// Loads from an already open stream; with these settings the reader leaves the stream open, so
    /// the caller still owns it.
    /// </summary>
    protected static XDocument Load(Stream stream) {
      return XDocument.Load(XmlReader.Create(stream, CreateReaderSettings()));
    }

    protected static XDocument Load(string path) {
      using(var reader = XmlReader.Create(path, CreateReaderSettings())) {
        return XDocument.Load(reader);
      }
    }

    /// <summary>
    /// Builds fresh settings on each call. With no XmlResolver, external resources are not fetched,
    /// DTDs are parsed, and entity expansion is capped at 10,000,000 characters; a larger expansion
    /// makes the load throw XmlException.
    /// </summary>
    private static XmlReaderSettings CreateReaderSettings() {
      return new XmlReaderSettings {
        XmlResolver = null,
        DtdProcessing = DtdProcessing.Parse,
        MaxCharactersFromEntities = 10000000
      };
    }
  }
}
