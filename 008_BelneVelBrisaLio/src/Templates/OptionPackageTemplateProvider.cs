/*
 * Collects insertion templates from the option packages in the internal repository. Each
 * subdirectory of a package's Templates folder becomes one template, named after the directory and
 * labelled with the package display name. A directory holding at least one KRL file becomes a
 * KrlTemplate, and any other non-empty one a GenericTemplate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.Templates;

namespace BelneVel.BrisaLio.Templates
{
  public class OptionPackageTemplateProvider : ITemplateProvider
  {
    public IEnumerable<ITemplate> GetTemplates(InsertionContext insertionContext)
    {
      foreach (LandaliaOptionPackage package in OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.INTERNAL))
      {
        List<ITemplate> packageTemplates;
        try
        {
          // ToList forces the lazy package iterator to run inside the try. File-system errors for
          // one package are then logged and that package skipped, while the other packages are
          // still returned.
          packageTemplates = GetPackageTemplates(package).ToList();
        }
        catch (Exception ex)
        {
          DebugLogger.WriteError(ex);
          continue;
        }

        foreach (ITemplate template in packageTemplates)
        {
          yield return template;
        }
      }
    }

    private IEnumerable<ITemplate> GetPackageTemplates(LandaliaOptionPackage package)
    {
      string basePath = Path.GetDirectoryName(package.Path);
      if (basePath != null)
      {
        // A package whose directory is null, or which has no Templates folder, yields no
        // templates.
        var templatesPath = Path.Combine(basePath, "Templates");
        if (Directory.Exists(templatesPath))
        {
          var directories = Directory.GetDirectories(templatesPath);
          foreach (var templateDirectory in directories)
          {
            // Extension stripping applies to directory names too: a folder "Weld.v2" gives the
            // name "Weld".
            var templateName = Path.GetFileNameWithoutExtension(templateDirectory);

            var templateFiles = new List<ITemplateFile>();
            string[] files = Directory.GetFiles(templateDirectory);
            foreach (var file in files)
            {
              string extension = Path.GetExtension(file);
              // Each file gets its own open function. The stream is opened only when the template
              // calls it, and the caller owns the stream.
              templateFiles.Add(new ModuleTemplateFile(
                templateName,
                extension,
                () => File.OpenRead(file)));
            }

            // Empty directories yield no template.
            if (!templateFiles.Any())
            {
              continue;
            }

            if (templateFiles.Any(f => KrlTemplate.IsKrlFile(f.Extension)))
            {
              yield return new KrlTemplate(
                this,
                templateName,
                package.DisplayName,
                null,
                null,
                templateFiles);
            }
            else
            {
              yield return new GenericTemplate(
                this,
                templateName,
                package.DisplayName,
                null,
                templateFiles);
            }
          }
        }
      }
    }
  }
}
