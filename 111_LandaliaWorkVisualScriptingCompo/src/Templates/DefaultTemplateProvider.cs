using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting.Common;
using Landalia.WorkVisual.Scripting.Templates;

namespace Landalia.WorkVisual.ScriptingComponent.Templates
{
  /// <summary>
  /// Builds script templates from resources embedded in this assembly, one template per folder
  /// found under the templates namespace.
  /// </summary>
  public class DefaultTemplateProvider : IScriptingTemplateProvider
  {
    private readonly ILogger logger = LoggerFactory.GetLogger<DefaultTemplateProvider>();

    protected internal const string templatesNamespace = "Landalia.WorkVisual.ScriptingComponent.Templates.";

    protected internal Assembly CurrentAssembly = typeof (DefaultTemplateProvider).Assembly;

    private IList<IScriptingTemplate> templates;

    /// <summary>
    /// Gets all scripting templates available with this template provider.
    /// </summary>
    public IList<IScriptingTemplate> Templates
    {
      // Built on first access and then kept, so resources are scanned once per provider instance.
      get { return templates ?? (templates = CreateTemplates().ToList()); }
    }

    /// <summary>
    /// Checks if a template with the given name is contained in that template provider instance.
    /// </summary>
    public bool ContainsTemplate(string name)
    {
      // Always true, so TemplateManager picks the first provider in its list for every name.
      return true;
    }

    /// <summary>
    /// Gets a scripting template instance with the specified name. 
    /// If no matching template is found it will return the default template.
    /// </summary>
    public IScriptingTemplate GetTemplate(string name)
    {
      // Return specific template.
      var result = this.Templates.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.InvariantCultureIgnoreCase));
      // An unknown name falls back to the template named "default" without regard to case; if that
      // is absent too, null is returned.
      if (result != null)
        return result;

      // Load default template.
      return this.Templates.FirstOrDefault(x => string.Equals(x.Name, "default", StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Gets all available templates. This method should be preferred over accessing the Templates
    /// member directly because derived instances might add templates on run time.
    /// </summary>
    public IEnumerable<IScriptingTemplate> GetTemplates()
    {
      return this.Templates;
    }

    /// <summary>
    /// Gets all embedded templates.
    /// </summary>
    private IEnumerable<IScriptingTemplate> CreateTemplates()
    {
      // Folders whose name starts with "Common" are excluded here, because their files are
      // appended to every template in GetFiles.
      var templateResourceNames = CurrentAssembly.GetManifestResourceNames().Where(r => r.StartsWith(templatesNamespace) && IsTemplateFolder(r));
      foreach (var folderResourceGroup in templateResourceNames.GroupBy(GetFolderName))
      {
        // The folder name becomes the template name, so GetTemplate matches on it.
        yield return new ScriptFileTemplate(folderResourceGroup.Key, GetFiles(folderResourceGroup.Key, folderResourceGroup));
      }
    }

    /// <summary>
    /// Gets all file sources found based on the given folder name and collection of embedded resource names.
    /// </summary>
    private IEnumerable<IFileSource> GetFiles(string folderName, IEnumerable<string> resourceNames)
    {
      foreach (var resourceName in resourceNames)
      {
        // The file name is whatever follows the folder name and its dot, e.g.
        // "<namespace>Basic.main.csx" gives "main.csx".
        var index = resourceName.IndexOf(folderName, StringComparison.InvariantCultureIgnoreCase);
        if (index < 0)
        {
          this.logger.Warn("The template file " + resourceName + " could not be processed correctly.");
          continue;
        }
        // The +1 skips the dot that separates the folder name from the file name.
        var fileName = resourceName.Substring(index + folderName.Length + 1);
        yield return new EmbeddedFileSource(fileName, resourceName, this.CurrentAssembly);
      }

      // Always add the script runner as an additional file.
      yield return new EmbeddedFileSource("scriptrunner.csx", "templates.common.scriptrunner.csx", this.CurrentAssembly);
      // Every template receives these shared files in addition to its own files.
      yield return new EmbeddedFileSource(".vscode/tasks.json", "templates.common.tasks.json", this.CurrentAssembly);
      yield return new EmbeddedFileSource(".vs/wvsr.sln", "templates.common.wvsr.sln", this.CurrentAssembly);
      // Marked hidden when written out.
      yield return new EmbeddedFileSource(".gitignore", "templates.common.vs.gitignore", this.CurrentAssembly) { Attributes = FileAttributes.Hidden };
    }

    private string GetFolderName(string embeddedResourceName)
    {
      var lastPart = embeddedResourceName.Replace(templatesNamespace, string.Empty);
      // string.Replace never returns null, so this check never throws.
      if (lastPart == null)
        throw new InvalidOperationException();

      // The folder is the text before the first dot, so folder names must not contain dots; a name
      // with no dot at all would make Substring throw.
      var dotIndex = lastPart.IndexOf(".", StringComparison.InvariantCulture);
      return lastPart.Substring(0, dotIndex);
    }

    private bool IsTemplateFolder(string embeddedResourceName)
    {
      var embeddedResourceNameWithoutNamespace = embeddedResourceName.Replace(templatesNamespace, string.Empty);

      return !embeddedResourceNameWithoutNamespace.StartsWith("Common");
    }
  }
}
