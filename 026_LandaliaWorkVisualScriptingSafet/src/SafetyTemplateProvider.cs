/*
 * Serves script templates built from resources embedded in this assembly. Resources under the
 * templates namespace are grouped by the first dotted segment after that prefix. Groups starting
 * with "Common" are excluded, and every other group becomes a named template. Each template holds
 * its group's resources plus two shared files. Lookups by name ignore case.
 */
using Landalia.WorkVisual.Scripting.Common;
using System.Reflection;
using System.Collections.Generic;
using Landalia.WorkVisual.Scripting.Templates;
using Landalia.Logging;
using System;
using System.Linq;

namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
  /// <summary>
  /// Implementation of <see cref="IScriptingTemplateProvider"/> for Safety config
  /// </summary>
  public class SafetyTemplateProvider : IScriptingTemplateProvider
  {
    /// <summary>
    /// Resource namespace for build-in templates
    /// </summary>
    protected internal const string TemplatesNamespace = "Landalia.WorkVisual.Scripting.SafetyConfig.Templates.";

    private static readonly Assembly CurrentAssembly = typeof(SafetyTemplateProvider).Assembly;
    private readonly ILogger logger = LoggerFactory.GetLogger(typeof(SafetyTemplateProvider));
    private IEnumerable<IScriptingTemplate> templates;

    /// <inheritdoc />
    public bool ContainsTemplate(string name) => GetTemplate(name) != null;

    /// <inheritdoc />
    public IScriptingTemplate GetTemplate(string name)
    {
      return GetTemplates().FirstOrDefault(t => string.Equals(name, t.Name, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <inheritdoc />
    public IEnumerable<IScriptingTemplate> GetTemplates()
    {
      // This caches the lazy iterator, not a list, so each enumeration runs CreateTemplates again
      // and builds new template objects.
      return templates ?? (templates = CreateTemplates());
    }

    private IEnumerable<IScriptingTemplate> CreateTemplates()
    {
      IEnumerable<string> candidates = CurrentAssembly.GetManifestResourceNames().Where(r => r.StartsWith(TemplatesNamespace) && IsTemplateFolder(r));

      foreach (var template in candidates.GroupBy(GetFolderName))
      {
        yield return new ScriptFileTemplate(template.Key, GetFiles(template.Key, template));
      }
    }

    private IEnumerable<IFileSource> GetFiles(string folderName, IEnumerable<string> resourceNames)
    {
      foreach (var file in resourceNames)
      {
        var folderIndex = file.IndexOf(folderName, StringComparison.InvariantCultureIgnoreCase);
        if (folderIndex < 0)
        {
          logger.Warn($"The template file {file} could not be processed correctly.");
          continue;
        }
        // The slice skips past the folder name and the dot after it. For example, a resource
        // ending in "Basic.main.csx" with folder "Basic" yields the file name "main.csx".
        string fileName = file.Substring(folderIndex + folderName.Length + 1);
        yield return new EmbeddedFileSource(fileName, file, CurrentAssembly);
      }

      // Every template also gets the shared runner script and an editor task file, added after its
      // own files.
      yield return new EmbeddedFileSource("scriptrunner.csx", "templates.common.scriptrunner.csx", CurrentAssembly);
      yield return new EmbeddedFileSource(".vscode/tasks.json", "templates.common.tasks.json", CurrentAssembly);
    }

    private string GetFolderName(string embeddedResourceName)
    {
      string templateFileName = embeddedResourceName.Replace(TemplatesNamespace, string.Empty);
      if (templateFileName is null)
        throw new InvalidOperationException();

      // The folder is the text before the first dot once the prefix is removed. For example,
      // "Basic.main.csx" has its first dot at index 5, which gives "Basic".
      int length = templateFileName.IndexOf(
          ".",
          System.StringComparison.InvariantCulture);
      return templateFileName.Substring(0, length);
    }

    private bool IsTemplateFolder(string embeddedResourceName)
    {
      return !embeddedResourceName.Replace(TemplatesNamespace, string.Empty).StartsWith("Common");
    }



  }
}
