/*
 * Picks and loads the KNet model from the controller's files according to its firmware version,
 * and reads the KNet config text as a plain-content model. GetKNet parses the controller's
 * firmware string into a Version: exactly major 8 and minor 2 selects the KSS82 XML schema, and
 * any other version uses KSS83. Both paths read the same KNet.xml through the external file
 * provider and wrap the result with a new XmlHandler. GetFileModel sends only IKnetModel requests
 * here; every other model type goes to a new FileModelFactory. A missing, empty or unreadable file
 * gives null rather than an exception.
 */
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.RoboTeam.Import;
using BelneVel.RoboTeam.Interfaces;
using BelneVel.RoboTeam.CodeGeneration;
using BelneVel.RoboTeam.FileModel;
using BelneVel.RoboTeam.FileModel.KSS82;
using BelneVel.RoboTeam.FileModel.KSS83;
using System;
using JetBrains.Annotations;
using Version = System.Version;

namespace BelneVel.RoboTeam.Import
{
  [PublicAPI]
  public class ImportFileModelFactory : IFileModelFactory
  {
    private readonly IDeviceController controller;
    private readonly IExternalFileProvider externalFileProvider;

    private const string knetConfigPath = @"Config:\User\Common\VxWin\KNet.config";
    private const string knetPath = @"Config:\User\Common\KNet.xml";

    public ImportFileModelFactory(IDeviceController controller, IExternalFileProvider externalFileProvider)
    {
      this.controller = controller;
      this.externalFileProvider = externalFileProvider;
    }

    public IKnetModel GetKNet()
    {
      // The firmware string must parse as a Version. For example, "8.2.5" has Major 8 and Minor 2
      // and takes the KSS82 path, while "8.3" or "9.0" takes the KSS83 path.
      var version = new Version(controller.FirmwareVersion);

      if (version.Major == 8 && version.Minor == 2)
        return GetKNet82();
      else
        return GetKNet83();
    }

    /// <summary>
    /// The KNet is the controller's imported one; the other file models are new ones.
    /// </summary>
    public T GetFileModel<T>(IDeviceController deviceController)
    {
      // The type check is exact, so a model type that only derives from IKnetModel still goes to
      // FileModelFactory.
      if (typeof(T) == typeof(IKnetModel))
        return (T)GetKNet();
      return new FileModelFactory().GetFileModel<T>(deviceController);
    }
    public IKNetConfigModel GetKNetConfig()
    {
      string content = externalFileProvider.GetFileContent(controller, knetConfigPath);
      // A null or empty file gives a null model, so callers must check for null before asking for
      // addresses.
      if (string.IsNullOrEmpty(content))
        return null;

      return new KNetConfigModel(content);
    }

    #region private old aka 'technology package' things
    private IKnetModel GetKNet82()
    {
      FileModel.KSS82.KNet model;
      // An InvalidOperationException from GetXmlModel and a null result both give null, so callers
      // cannot tell a missing KNet.xml from one that does not fit the KSS82 schema.
      try
      {
        model = externalFileProvider.GetXmlModel<FileModel.KSS82.KNet>(controller, knetPath);
      }
      catch (InvalidOperationException)
      {
        return null;
      }

      if (model == null)
        return null;

      var knetModel = new KNetModel82(model, new XmlHandler());

      return knetModel;
    }
    #endregion

    #region private new aka 'with robot control core'
    private IKnetModel GetKNet83()
    {
      FileModel.KSS83.KNet model;
      try
      {
        // The KSS83 path handles a failed or empty read the same way as the KSS82 path.
        model = externalFileProvider.GetXmlModel<FileModel.KSS83.KNet>(controller, knetPath);
      }
      catch (InvalidOperationException)
      {
        return null;
      }

      if (model == null)
        return null;

      var knetModel = new KNetModel83(model, new XmlHandler());

      return knetModel;
    }
    #endregion
  }
}
