/*
 * Build step that applies XML patch files to generated target outputs. For each controller in the
 * build context, it takes every external file whose addition type is TargetOutput and derives the
 * name of its patch file. It looks for an external file of the same controller with that name and
 * applies each match to the output in place. A patched output is rewritten as UTF-8, its MD5 hash
 * is refreshed and a warning is logged; a failure while patching is logged as an error and the
 * loop goes on.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.CodeGeneration.Patching;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.CodeGeneration.Contracts;
using BelneVel.Contracts;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CodeGeneration
{
  public class PatchingStep : IBuildStep
  {
    IObjectStore objectStore;
    public PatchingStep(IServiceProvider serviceProvider)
    {
      ServiceProvider = serviceProvider;
    }
    public BuildContext Context { get; set; }

    public string Message => null;

    public IObjectStore ObjectStore
    {
      get
      {
        // Resolved from the service provider on first use and then cached, so ServiceProvider must
        // be set by then.
        return objectStore ?? (objectStore = ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore);
      }
    }

    public int PrecentualWeight => 0;

    public IServiceProvider ServiceProvider { get; set; }

    public string Title => null;

    public void Run(IBuildRun buildRun)
    {
      foreach (var pair in Context.Pairs<IDeviceController, IPlatformModel>())
      {
        var controller = pair.Key;
        PatchFilesForController(controller);
      }
    }
    private void PatchFilesForController(IDeviceController controller)
    {
      var files = controller.ExternalFiles.Where(x => x.Manifest.AdditionType == ExternalFileAdditionType.TargetOutput);
      foreach (var file in files)
      {
        var filePath = ComputePatchFilePath(file);
        foreach (var fileToPatch in controller.ExternalFiles)
        {
          // Compared case-insensitively with the manifest's ActionParameter; if several files
          // match, their patches are applied one after another.
          if (fileToPatch.Manifest.ActionParameter.Equals(
            filePath, StringComparison.OrdinalIgnoreCase))
          {
            using (var stream = fileToPatch.GetArchiveFile(ObjectStore).OpenRead())
            {
              // XmlResolver is null so external references in the XML are not resolved.
              var patchDocument = System.Xml.Linq.XDocument.Load(new System.Xml.XmlTextReader(stream) { XmlResolver = null });
              PatchFile(file, patchDocument);
            }
          }
        }
      }
    }
    /// <summary>
    /// Swaps the output's extension for .patch.xml in the same directory: out/App.config gives
    /// out/App.patch.xml.
    /// </summary>
    private static string ComputePatchFilePath(IExternalFile buildResult)
    {
      var filePath = buildResult.Manifest.ActionParameter;
      var nameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
      return Path.Combine(Path.GetDirectoryName(filePath) ?? string.Empty,
        nameWithoutExtension) + ".patch.xml";
    }

    private void PatchFile(IExternalFile fileToPatch, System.Xml.Linq.XDocument patches)
    {
      try
      {
        var file = fileToPatch.GetArchiveFile(ObjectStore);
        System.Xml.Linq.XDocument target;
        using (var stream = file.OpenRead())
        {
          target = System.Xml.Linq.XDocument.Load(new System.Xml.XmlTextReader(stream) { XmlResolver = null });
        }
        // The output is only rewritten, rehashed and reported when Patch returns true.
        if (XPatch.Patch(target, patches))
        {
          using (var sw = new System.Xml.XmlTextWriter(file.OpenWrite(), System.Text.Encoding.UTF8))
            target.Save(sw);
          fileToPatch.SaveMD5Hash();
          MessageLogger.WriteWarning(
            "General",
            null,
            "The file '" + fileToPatch.Manifest.ActionParameter + "' was changed by a patch file");
        }
      }
      catch (Exception e)
      {
        MessageLogger.WriteError(
          "General",
          null,
          string.Format("Patching the file '{0}' failed: {1}", fileToPatch.Manifest.ActionParameter, e));
      }
    }
  }
}
